/*
 * Keeps five reminder notifications scheduled relative to the last time the app started or went to
 * the background. Every reset clears all local notifications, then schedules reminders 1, 3, 7, 14
 * and 28 days ahead, each with a random message. Because it runs again on every background entry,
 * the schedule keeps moving forward while the app is in use.
 */
using System;

using Microsoft.Xna.Framework;

using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using ActionLib.Platforms;
using ActionLib.Services.LocalNotifications;

using Melrelix.Abstracts;
using Melrelix.Data;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Services
{
    public class DeviceNotificationService : AppContext
    {
        public DeviceNotificationService()
        {

        }

        public void initialize()
        {
            LocalNotificationApi.initialize();
            // Subscribes before the first reset, and every later background entry reschedules from
            // the current time.
            AppPlatform.enterBackgroundEvent += reset;
            reset();
        }

        private void reset()
        {
            // Clears everything first, so the five fixed ids are never scheduled twice and
            // notifications from other callers are removed too.
            LocalNotificationApi.instance.removeAll();
            LocalNotificationApi.instance.schedule("remind_1", messages.localNotifications.getRandomItem(), DateTime.Now.AddDays(1));
            LocalNotificationApi.instance.schedule("remind_2", messages.localNotifications.getRandomItem(), DateTime.Now.AddDays(3));
            LocalNotificationApi.instance.schedule("remind_3", messages.localNotifications.getRandomItem(), DateTime.Now.AddDays(7));
            LocalNotificationApi.instance.schedule("remind_4", messages.localNotifications.getRandomItem(), DateTime.Now.AddDays(14));
            LocalNotificationApi.instance.schedule("remind_5", messages.localNotifications.getRandomItem(), DateTime.Now.AddDays(28));
        }
    }
}
