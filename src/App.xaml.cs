/*
 * Flags maps each flag id from 0 to 61 to a country name, and Results uses it to label the flags
 * from a finished round. App starts the program by making Page the root visual. When no debugger
 * is attached, App marks unhandled exceptions as handled so the program keeps running. It then
 * queues a report that throws a JavaScript error in the hosting browser page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public class Flags
    {
        /// <summary>
        /// The array index is the flag id. Results reads flags[id] for every id in the round's
        /// used-flag list, so each id it gets must be within 0–61.
        /// </summary>
        public string[] flags = new string[62];
        public Flags()
        {
            flags[0] = "Albania";
            flags[1] = "Argentina";
            flags[2] = "Australia";
            flags[3] = "Austria";
            flags[4] = "Bahamas";
            flags[5] = "Bangladesh";
            flags[6] = "Belgium";
            flags[7] = "Botswana";
            flags[8] = "Brazil";
            flags[9] = "Canada";
            flags[10] = "Chad";
            flags[11] = "Chile";
            flags[12] = "China";
            flags[13] = "Colombia";
            flags[14] = "Costa Rica";
            flags[15] = "Cuba";
            flags[16] = "Czech Republic";
            flags[17] = "Denmark";
            flags[18] = "Ecuador";
            flags[19] = "Egypt";
            flags[20] = "Estonia";
            flags[21] = "Finland";
            flags[22] = "France";
            flags[23] = "Germany";
            flags[24] = "Ghana";
            flags[25] = "Greece";
            flags[26] = "Greenland";
            flags[27] = "Guinea";
            flags[28] = "Hungary";
            flags[29] = "Iceland";
            flags[30] = "Indonesia";
            flags[31] = "Ireland";
            flags[32] = "Israel";
            flags[33] = "Italy";
            flags[34] = "Jamaica";
            flags[35] = "Japan";
            flags[36] = "Kuwaiti";
            flags[37] = "Latvia";
            flags[38] = "Libya";
            flags[39] = "Lithuania";
            flags[40] = "Luxembourg";
            flags[41] = "Madagascar";
            flags[42] = "Mali";
            flags[43] = "Netherlands";
            flags[44] = "Nigeria";
            flags[45] = "Norway";
            flags[46] = "Palau";
            flags[47] = "Palestine";
            flags[48] = "Poland";
            flags[49] = "Portugal";
            flags[50] = "Puerto Rico";
            flags[51] = "Romania";
            flags[52] = "Russia";
            flags[53] = "Rwanda";
            flags[54] = "Sierra Leone";
            flags[55] = "Sweden";
            flags[56] = "Switzerland";
            flags[57] = "United Kingdom";
            flags[58] = "United States Of America";
            flags[59] = "Yemen";
            flags[60] = "Yugoslavia";
            flags[61] = "Bulgaria";
        }
    }
    public partial class App : Application
    {

        public App()
        {

            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Page builds every screen and hooks the per-frame loop, so showing it starts the
            // whole program.
            this.RootVisual = new Page();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // BeginInvoke queues the report on the dispatcher instead of running it inside
                // this handler. The captured event args are read later, when the queued delegate
                // runs.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // The empty catch swallows any exception thrown while building or evaluating the
            // script, so reporting an error never raises a new one.
            try
            {
                // The message and the stack trace are joined with no separator between them.
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal backslash-n, so
                // the text can sit inside the double-quoted JavaScript string built below. For
                // example, Bad "x" followed by CRLF and at becomes Bad 'x'\nat.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Eval runs a throw statement in the page's script context, so the browser reports
                // it like any other script error.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
