// The host's part around the upload command: the user signs in through the sign-in module, and reads and answers
// the message boxes the add-in shows while an action runs.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.WebServicesUI;

namespace HostExample
{
    public partial class HostSession
    {
        /// <summary>
        /// The user signs in through the sign-in module's dialog (the account comes from the environment; see the
        /// README). The login is kept in the module's state file, where the add-in finds it.
        /// </summary>
        public void SignIn()
        {
            using (var signIn = new CWebServicesUIManager())
            {
                signIn.Initialize();
                Output.WriteLine(signIn.Login() ? "  signed in" : "  the sign-in failed");
            }
        }

        /// <summary>
        /// Runs the action; each message box the add-in shows meanwhile is printed and answered with its default
        /// button, as the user would. Message boxes need a display (Xvfb), so without one the action just runs.
        /// </summary>
        public void AnsweringMessageBoxes(Action action)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                action();
                return;
            }
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) => AnswerMessageBoxes();
                timer.Start();
                action();
            }
        }

        private void AnswerMessageBoxes()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                // Mono's message box keeps the text it shows in this field.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text == null)
                {
                    continue;
                }
                string message = (string)text.GetValue(form);
                Output.WriteLine("  message box \"{0}\": {1}", form.Text, message.Replace(Environment.NewLine, " / ").Replace("\n", " / "));
                if (message.Contains("'PresentationFramework,"))
                {
                    Output.WriteLine("  the command stopped at a WPF window, which cannot open here");
                }
                if (form.AcceptButton != null)
                {
                    form.AcceptButton.PerformClick();
                }
                else
                {
                    form.Close();
                }
            }
        }
    }
}
