/*
 * Routes unhandled errors from the global error handler and, outside dev mode, from the stage.
 * Each error is logged and sent to analytics. In debug or dev mode the log is written and a report
 * is sent through the error reporter; otherwise the exception is thrown again. dump writes dump
 * data to a log file and sends it through a new reporter.
 */
using System;
using System.Runtime.ExceptionServices;

using Melrelix;
using Microsoft.Xna.Framework;
using ActionLib.Projects.Debug;
using ActionLib.Common.Logging;
using ActionLib.UserInterface;
using ActionLib.Projects.Debug.Reporting;
using ActionLib.Display;
using ActionLib.Common.Utils;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Services
{
    public class ErrorService : AppContext
    {
        private static readonly Logger _logger = Logger.create<ErrorService>();
        
        public ErrorService() : base()
        {
        }

        public void initialize()
        {
            // The global handler is installed in every mode. Its errors are handled with async set
            // to false.
            ErrorHandler.globalAction = onGlobalError;

            // In dev mode the stage handler is cleared, so stage exceptions bypass this service.
            if(!app.isDevMode)
            {
                Stage.exceptionHandler = onStageError;
            }
            else
            {
                Stage.exceptionHandler = null;
            }
        }

        private void onGlobalError(Exception exception)
        {
            handleError(exception, false);
        }

        private void onStageError(Exception exception)
        {
            handleError(exception, true);
        }

        private void handleError(Exception exception, bool async)
        {
            _logger.error(exception.Message);
            app.analytics.logError(exception);
            // Debug and dev builds swallow the exception after reporting it. Other builds rethrow
            // after logging it and sending it to analytics.
            if (app.isDebugMode || app.isDevMode)
            {

                string logOutput = app.getLog();

                ErrorHandler.logException(exception, logOutput);

                var reporter = getReporter(async);

                reporter.sendException(exception, logOutput);
            }
            else
            {
                // Keeps the original stack trace.
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
        }

        /// <summary>
        /// Writes the dump to a log file named "dump" and then sends it through a freshly created
        /// reporter.
        /// </summary>
        public void dump(string dumpData)
        {
            ErrorHandler.writeLogFile("dump", dumpData);
            var reporter = getReporter();
            reporter.sendDump(dumpData);
        }

        private JiraErrorReporter getReporter(bool async = true)
        {
            return new JiraErrorReporter();
        }
    }
}
