/*
 * Drives the whole program through its window on a separate STA thread and checks what it shows
 * and what it writes to model files in the stub's tab-separated format. RunProgram starts the
 * program's entry point there, runs a test's steps once the message loop is first idle, and closes
 * the window so that the entry point returns. While a step's button click waits on a modal window,
 * a timer on the same thread calls AnswerWindows, which records the window's text in m_shown and
 * clicks a button, using the path that Browse left in m_fileToChoose. The first exception caught
 * on that thread is kept in m_failure and rethrown on the test thread once the program ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ALDELIN.NET.FixDuplicateLabels.WaterGEMS.Forms;
using Xunit;

namespace ALDELIN.NET.FixDuplicateLabels.WaterGEMS.Tests
{
    /// <summary>
    /// Uses the program as a person would: Program.Main starts it, its buttons are clicked, and each window
    /// that it opens meanwhile (under Mono the file dialog and the message boxes are forms too) is answered from a timer.
    /// </summary>
    public class FixDuplicateLabelsFormTests : IDisposable
    {
        /// <summary>
        /// A random folder under the temp path; xUnit makes a new instance for each test, so each
        /// test gets its own folder, and Dispose deletes it with every model written there.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Texts of the answered windows, in the order they appeared across all RunProgram calls of
        /// one test: the file type shown by each file dialog and the text of each message box.
        /// </summary>
        private readonly List<string> m_shown = new List<string>();
        /// <summary>
        /// Windows already answered, so that one still open at the next tick is not answered again.
        /// </summary>
        private readonly HashSet<Form> m_answered = new HashSet<Form>();
        private string m_fileToChoose;
        /// <summary>
        /// Only the first exception is kept, so the test reports the root cause rather than what
        /// followed from it.
        /// </summary>
        private Exception m_failure;

        public FixDuplicateLabelsFormTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void StartShowsTheWarningWithOnlyBrowseEnabled()
        {
            RunProgram(form =>
            {
                Assert.Equal("Fix Duplicate Labels", form.Text);
                TextBox modelPath = Find<TextBox>(form, "textBoxModelPath");
                Assert.StartsWith("Please, make a copy of your model", modelPath.Text);
                Assert.Equal(Color.MistyRose, modelPath.BackColor);
                // Every other direct child of the form, Fix included, is disabled at start.
                Assert.Equal(new[] { "buttonBrowse" }, EnabledControls(form));
                Assert.Equal(0, Find<ComboBox>(form, "comboBoxSeparator").SelectedIndex);
            });
        }

        [Fact]
        public void BrowseCancelledChangesNothingAndAChosenModelEnablesAnalyzeButNotFix()
        {
            string model = WriteModel("Junction\t1\tJ-1");
            RunProgram(form =>
            {
                TextBox modelPath = Find<TextBox>(form, "textBoxModelPath");
                string warning = modelPath.Text;
                // A null path makes AnswerWindows click Cancel.
                Browse(form, null);
                Assert.Equal(warning, modelPath.Text);
                Assert.Equal(new[] { "buttonBrowse" }, EnabledControls(form));

                Browse(form, model);
                Assert.Equal(model, modelPath.Text);
                Assert.Equal(new[] { "buttonAnalyze", "comboBoxSeparator", "listViewNotifications", "textBoxModelPath" }, EnabledControls(form));
            });
            // Each of the two file dialogs adds the text of its file type list, hence two entries.
            Assert.Equal(new[] { "Hydraulic Model", "Hydraulic Model" }, m_shown.Select(fileType => fileType.Trim()));
        }

        [Fact]
        public void AnalyzeListsEachElementThatSharesALabelWithItsNumberedLabelAndClosingClosesTheModel()
        {
            // J-1 is shared by elements 1, 2 and 4 across two types and P-1 by 5 and 6, while T-1
            // is unique; so five rows, numbered in element order within each label, e.g. element 4
            // is the third J-1 and gets J-1-3.
            string model = WriteModel("Junction\t1\tJ-1", "Pipe\t2\tJ-1", "Tank\t3\tT-1", "Junction\t4\tJ-1", "Pipe\t5\tP-1", "Pipe\t6\tP-1");
            FixDuplicateLabelsForm shownForm = null;
            RunProgram(form =>
            {
                shownForm = form;
                Browse(form, model);
                Find<ComboBox>(form, "comboBoxSeparator").SelectedItem = "-";
                Find<Button>(form, "buttonAnalyze").PerformClick();

                // Rows are sorted by element ID so the check does not depend on the list's order;
                // each row reads type, ID, old label, new label.
                Assert.Equal(new[] { "Junction 1 J-1 J-1-1", "Pipe 2 J-1 J-1-2", "Junction 4 J-1 J-1-3", "Pipe 5 P-1 P-1-1", "Pipe 6 P-1 P-1-2" },
                    Find<ListView>(form, "listViewNotifications").Items.Cast<ListViewItem>()
                        .Select(row => string.Join(" ", row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text)))
                        .OrderBy(row => int.Parse(row.Split(' ')[1])));
                Assert.True(Find<Button>(form, "buttonFix").Enabled);
                Assert.NotNull(form.DataSource);
            });
            // Only the file dialog was shown, so the analysis raised no message box.
            Assert.Empty(m_shown.Skip(1));
            // Read after the program's thread has ended, so closing the window has released the
            // model.
            Assert.Null(shownForm.DataSource);
        }

        [Fact]
        public void FixWritesTheNewLabelsSoThatAnalyzingAgainFindsNoneAndGoesBackToTheStart()
        {
            string model = WriteModel("Junction\t1\tJ-1", "Pipe\t2\tJ-1", "Tank\t3\tT-1");
            RunProgram(form =>
            {
                Browse(form, model);
                Find<Button>(form, "buttonAnalyze").PerformClick();
                Find<Button>(form, "buttonFix").PerformClick();
                // With the separator left at index 0, each duplicate gets ▪ and its number; the
                // stub rewrites the file on each label set, so the file holds the result.
                Assert.Equal(new[] { "Junction\t1\tJ-1▪1", "Pipe\t2\tJ-1▪2", "Tank\t3\tT-1" }, File.ReadAllLines(model));
                Assert.False(Find<Button>(form, "buttonFix").Enabled);

                Find<Button>(form, "buttonAnalyze").PerformClick();
                Assert.Equal(new[] { "buttonBrowse" }, EnabledControls(form));
                Assert.StartsWith("Please, make a copy of your model", Find<TextBox>(form, "textBoxModelPath").Text);
            });
            // m_shown[0] is the file dialog; the fix message comes next and the message of the
            // second analysis last.
            Assert.StartsWith("Duplicate Labes got fixed as shown.", m_shown[1]);
            Assert.Equal(new[] { "No duplicate elements founds!" }, m_shown.Skip(2));
        }

        [Fact]
        public void AnalyzeOfAMissingPathDoesNothingAndOfAFileThatIsNoModelShowsTheErrorAndGoesOn()
        {
            string model = WriteModel("Junction\t1\tJ-1", "Pipe\t2\tJ-1");
            RunProgram(form =>
            {
                Browse(form, model);
                // Deleting the file after browsing leaves a missing path for Analyze.
                File.Delete(model);
                Find<Button>(form, "buttonAnalyze").PerformClick();
                Assert.Equal(model, Find<TextBox>(form, "textBoxModelPath").Text);
                Assert.Empty(Find<ListView>(form, "listViewNotifications").Items);
            });
            // Only the file dialog's entry: a missing path shows no message.
            Assert.Single(m_shown);

            // One column per line makes the stub's model reader throw a FormatException while
            // opening.
            string notAModel = WriteModel("Some text that is not a model");
            RunProgram(form =>
            {
                Browse(form, notAModel);
                Find<Button>(form, "buttonAnalyze").PerformClick();
                Assert.True(form.Visible);
                Assert.True(Find<Button>(form, "buttonAnalyze").Enabled);
                Assert.False(Find<Button>(form, "buttonFix").Enabled);
            });
            // Indexes 0 and 1 are the file dialogs of the two runs, so index 2 is the error
            // message.
            Assert.StartsWith("Exception occured while opening up the model", m_shown[2]);
        }

        private string WriteModel(params string[] lines)
        {
            // The lines are written as given, one element each, so they must follow the stub's
            // tab-separated format to be read as a model.
            string path = Path.Combine(m_folder, Path.GetRandomFileName() + ".wtg.mdb");
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Starts the program as its Main does, runs the steps on its window once that is shown, and closes it.
        /// </summary>
        private void RunProgram(Action<FixDuplicateLabelsForm> steps)
        {
            // The program runs on its own thread so the test thread can wait with a timeout; the
            // form and its file dialog expect a single-threaded apartment.
            Thread thread = new Thread(() =>
            {
                try
                {
                    // A Windows Forms timer ticks on this thread's message loop, including the
                    // nested loop of a modal dialog, which is how a dialog opened by PerformClick
                    // is answered while the step waits on it.
                    System.Windows.Forms.Timer answerTimer = new System.Windows.Forms.Timer { Interval = 100 };
                    answerTimer.Tick += (sender, e) => AnswerWindows();
                    answerTimer.Start();
                    EventHandler onIdle = null;
                    onIdle = (sender, e) =>
                    {
                        // Idle is raised again whenever the loop empties, also inside nested modal
                        // loops, so the handler removes itself first or the steps would start
                        // again while a dialog is open.
                        Application.Idle -= onIdle;
                        // Single throws unless exactly one such window is open.
                        FixDuplicateLabelsForm form = Application.OpenForms.OfType<FixDuplicateLabelsForm>().Single();
                        try
                        {
                            steps(form);
                        }
                        finally
                        {
                            // Closing the main window ends the message loop, so the entry point
                            // returns even when a step throws.
                            form.Close();
                        }
                    };
                    Application.Idle += onIdle;
                    // Null arguments fit only a Main without parameters; the call returns when
                    // Main's message loop ends.
                    typeof(FixDuplicateLabelsForm).Assembly.EntryPoint.Invoke(null, null);
                    answerTimer.Dispose();
                }
                catch (Exception ex)
                {
                    // Reflection wraps exceptions thrown inside Main in TargetInvocationException,
                    // so the inner one is kept.
                    m_failure = m_failure ?? (ex is TargetInvocationException ? ex.InnerException : ex);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive if the program hangs.
            thread.IsBackground = true;
            thread.Start();
            // Waits up to 60 seconds; a failure is rethrown before the timeout check, so a hang
            // caused by an exception reports the exception, with its original stack trace kept by
            // ExceptionDispatchInfo.
            bool closed = thread.Join(TimeSpan.FromSeconds(60));
            if (m_failure != null)
                ExceptionDispatchInfo.Capture(m_failure).Throw();
            Assert.True(closed, "The program did not close.");
        }

        /// <summary>
        /// Notes what each new window shows and answers it: a message box with OK, the file dialog with the file to choose, or Cancel.
        /// </summary>
        private void AnswerWindows()
        {
            try
            {
                // A copy, because clicking a button closes its window and changes OpenForms during
                // the loop.
                foreach (Form window in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (window is FixDuplicateLabelsForm || !m_answered.Add(window))
                        continue;

                    // Mono's message box is a form of this type name that keeps its text in a
                    // private field, read here by reflection.
                    if (window.GetType().Name == "MessageBoxForm")
                    {
                        m_shown.Add((string)window.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window));
                        ClickButton(window, "OK");
                        continue;
                    }

                    // Any other window is taken for the file dialog; matching exactly type
                    // ComboBox excludes subclasses, leaving its file type list, a DropDownList,
                    // and its file name box, a DropDown.
                    ComboBox[] comboBoxes = window.Controls.OfType<ComboBox>().Where(comboBox => comboBox.GetType() == typeof(ComboBox)).ToArray();
                    m_shown.Add(comboBoxes.Single(comboBox => comboBox.DropDownStyle == ComboBoxStyle.DropDownList).Text);
                    if (m_fileToChoose != null)
                        comboBoxes.Single(comboBox => comboBox.DropDownStyle == ComboBoxStyle.DropDown).Text = m_fileToChoose;
                    ClickButton(window, m_fileToChoose == null ? "Cancel" : "Open");
                }
            }
            catch (Exception ex)
            {
                // An exception escaping a timer tick would not reach the test thread; keeping it
                // lets RunProgram rethrow it.
                m_failure = m_failure ?? ex;
            }
        }

        private void Browse(FixDuplicateLabelsForm form, string fileToChoose)
        {
            // Read by the timer, which runs on the program's thread while this click waits on the
            // dialog.
            m_fileToChoose = fileToChoose;
            Find<Button>(form, "buttonBrowse").PerformClick();
        }

        private static void ClickButton(Form window, string text)
        {
            window.Controls.OfType<Button>().Single(button => button.Text == text).PerformClick();
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single throws unless the name matches exactly one
            // control.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static string[] EnabledControls(Form form)
        {
            // Only direct children of the form, sorted by name so the comparison ignores their
            // order.
            return form.Controls.Cast<Control>().Where(control => control.Enabled).Select(control => control.Name).OrderBy(name => name).ToArray();
        }
    }
}
