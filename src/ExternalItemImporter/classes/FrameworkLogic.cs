/*
 * Runs one import job around a supplied logic object. It checks the arguments, resolves the
 * mandator to an id and that mandator's script user, calls ExecuteLogic with both, and turns the
 * outcome into a process exit code. Any exception escaping that sequence becomes Terminated (9).
 * The finally block logs the start-to-end duration on every path, including early returns.
 */
using System;
using System.Linq;
using Veldabex.BizObjects;
using System.Diagnostics;

namespace ExternalItemImporter.classes
{
    public abstract class FrameworkLogic
    {
        /// <summary>
        /// The result code that is returned to the operationg system when the application terminates.
        /// </summary>
        public enum ResultCode
        {
            /// <summary>
            /// GetHashCode on an int-backed enum returns its underlying value, so these numbers
            /// become the process exit codes.
            /// </summary>
            Success = 0,
            Warning = 1,
            Error = 5,
            Terminated = 9
        }

        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(FrameworkLogic));

        public static int Main(IFrameworkLogic realLogic)
        {
            FrameworkLogic.ResultCode result = FrameworkLogic.ResultCode.Success;

            DateTime start = DateTime.Now;

            log.Info("Application started " + start.ToString() + "\n");

            AppUser user = null;

            try
            {
                // check for parameters
                if (realLogic.Arguments.Configuration == null ||
                    realLogic.Arguments.ImportFile == null ||
                    realLogic.Arguments.ShowUsage)
                {
                    // Missing -c or -i, or a -? argument, ends the run through the usage screen
                    // with code 9, and no mandator lookup happens.
                    return ShowUsageInternal(realLogic);
                }

                log.Info(String.Format("Using Parameters 'Configuration' \"{0}\"", realLogic.Arguments.Configuration));
                if (!String.IsNullOrEmpty(realLogic.Arguments.Mandator))
                    log.Info(String.Format("Using Parameter 'Mandator' from command line \"{0}\"", realLogic.Arguments.Mandator));

                log.Info(String.Format("Using Parameters 'ImportFile '\"{0}\"", realLogic.Arguments.ImportFile));


                // check for valid mandator
                Guid? mandantId = BOMandator.MandantId(realLogic.Arguments.Mandator);

                // An unknown mandator stops the job with code 9 before any import logic runs.
                if (mandantId == null)
                {
                    log.Error("Mandator " + realLogic.Arguments.Mandator + " not found.");
                    return FrameworkLogic.ResultCode.Terminated.GetHashCode();
                }
                log.Info(String.Format("Trying to get mandator's \"{0}\" SystemUser for fallback execution", realLogic.Arguments.Mandator));
                user = Veldabex.BizObjects.BOMandator.GetMandator(mandantId.Value).ScriptUser;

                // Reached only after MandantId produced an id. An empty mandator name still
                // terminates here with 9, after the script user has already been fetched.
                if (String.IsNullOrEmpty(realLogic.Arguments.Mandator))
                {
                    log.Error("Mandator not specified in referenced app.config file.");
                    return FrameworkLogic.ResultCode.Terminated.GetHashCode();
                }

                // Execute the real application logic
                result = realLogic.ExecuteLogic(mandantId.Value, user);
            }
            catch (Exception ex)
            {
                // Logs the message, the inner exception and the stack trace. The return value
                // still passes through the finally block below.
                log.Error("CRITICAL APPLICATION ERROR OCCURED\r\n" + GetErrorMessage(ex), ex);
                return FrameworkLogic.ResultCode.Terminated.GetHashCode();
            }
            finally
            {
                // Runs for every return inside the try, so the usage screen and early terminations
                // also log their duration.
                DateTime end = DateTime.Now;

                TimeSpan duration = end - start;
                log.Info("\nTotal execution time: " + duration.ToString() + "\n");

                log.Info("Application ended " + end.ToString());
            }

            // The value returned by ExecuteLogic becomes the exit code.
            return result.GetHashCode();
        }

        public static string GetErrorMessage(Exception ex)
        {
            // Combines the outer message, the full ToString of the inner exception (which includes
            // its own stack), and the outer stack trace, separated by CRLF.
            string errorMsg = ex.Message;
            if (ex.InnerException != null)
                errorMsg += "\r\n" + ex.InnerException.ToString();
            errorMsg += "\r\n" + ex.StackTrace;
            return errorMsg;
        }

        private static int ShowUsageInternal(IFrameworkLogic realLogic)
        {
            Console.Write("\r\n");
            Console.Write("Usage:\r\n");
            Console.Write(Process.GetCurrentProcess().ProcessName + " -c=configFile -i=importFile [-?]\r\n");
            Console.Write("\r\n");
            Console.Write("Mandatory Arguments:\r\n");
            Console.Write("\t-c: the configuration to use for import (maximum allowed operations and mandator)\r\n");
            Console.Write("\t-i: the inputfile as XML file\r\n");
            // Lets the concrete logic append its own argument descriptions between the mandatory
            // and optional sections.
            Console.WriteLine(realLogic.ShowUsage());
            Console.Write("Optional Arguments:\r\n");
            Console.Write("\t-h: shows this help\r\n");
            Console.Write("\r\n");
            Console.Write("Return Values:\r\n");
            Console.Write("\t0: Success, no errors occured\r\n");
            Console.Write("\t1: Warnings, programm closed normally, database was updated.\r\n");
            Console.Write("\t9: Error, programm terminated, no database updates were done.\r\n");
            Console.Write("\tFor Error and Warnings see console output and application event log.\r\n");
            Console.Write("\r\n");
            Console.Write("Press ENTER to continue...\r\n");
            // Blocks until Enter is pressed. When standard input is redirected and exhausted,
            // Console.ReadLine returns null at once.
            Console.ReadLine();
            // The usage screen always ends the process with 9, including when -? was asked for
            // explicitly.
            return FrameworkLogic.ResultCode.Terminated.GetHashCode();
        }
    }
}
