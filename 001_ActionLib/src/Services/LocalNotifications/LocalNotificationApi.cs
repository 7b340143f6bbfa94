/*
 * Logs notification schedule and remove requests and passes them to protected virtual Impl
 * methods, which are empty here, so the base class does nothing beyond logging. Each call to
 * initialize replaces the singleton with a new base instance.
 */
using System;
using ActionLib.Common.Logging;
using Microsoft.Xna.Framework;


namespace ActionLib.Services.LocalNotifications
{
	public class LocalNotificationApi
	{
		protected static readonly Logger logger = Logger.create<LocalNotificationApi>();

		public static LocalNotificationApi instance { get; private set; }

		public static void initialize()
		{
			instance = new LocalNotificationApi();
		}

		public void schedule(string id, string text, DateTime date)
		{
			logger.infoFormat("schedule: {0}, {1}: {2}", date.ToString(), id, text);

			scheduleImpl(id, text, date);
		}

		protected virtual void scheduleImpl(string id, string text, DateTime date)
		{

		}

		public void remove(string id)
		{
			logger.infoFormat("remove: {0}", id);


			removeImpl(id);
		}

		protected virtual void removeImpl(string id)
		{

		}

		public void removeAll()
		{
			logger.info("cleanUpAllSchedules");

			removeAllImpl();
		}

		protected virtual void removeAllImpl()
		{

		}

	}
}
