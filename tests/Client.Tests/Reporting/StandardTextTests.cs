using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.StandardText;
using Client.Tests.ImageArea;
using Xunit;

namespace Client.Tests.Reporting
{
    [Collection("Login session")]
    public class StandardTextTests
    {
        private static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Beside a new report, under the personal header of the standard text tree: LR_NEW, the editor's code, name and
        /// a text typed into its Word area, OK: the server keeps the text as the radiologist's and the tree lists it; the
        /// text clicked in the tree, LR_EDIT, more typed after the text read back: kept after it; LR_DELETE, LR_YES: the
        /// server no longer holds it.
        /// </summary>
        [Fact]
        public void APersonalStandardTextMadeInTheEditorIsKeptByTheServerAndDeletedFromTheTree()
        {
            using (var area = new ReportJobTests.ReportingArea())
            {
                area.Answer = dialog =>
                {
                    if (dialog is StandardTextEditor)
                    {
                        // (Not while a notice shown over it, the licence's, waits: the user answers that first.)
                        if (!dialog.Enabled)
                            return true;
                        Field<TextBox>(dialog, "codeField").Text = "MYGB";
                        Field<TextBox>(dialog, "nameField").Text = "My gallbladder";
                        // Typed into the Word area, as the user types there (in LR_EDIT: after the text read back).
                        var editor = Field<Control>(dialog, "standardTextWordControl").Controls.Cast<Control>().SingleOrDefault() as TextBox;
                        string typed = "Gallbladder normal.";
                        if (dialog.Text == "LR_STANDARD_TEXT_EDIT" && DisplayTests.PumpUntil(() => editor.Text.Contains(typed)))
                        {
                            editor.SelectionStart = editor.TextLength;
                            typed = " Follow-up advised.";
                        }
                        foreach (char c in editor == null ? "" : typed)
                            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { new KeyPressEventArgs(c) });
                        Field<Button>(dialog, "okButton").PerformClick();
                        return true;
                    }
                    if (!dialog.Controls.Find("messageRichTextBox", true).Any(c => c.Text == "LR_STANDARD_TEXT_DELETE"))
                        return false;
                    new[] { "cmdButton1", "cmdButton2", "cmdButton3" }.SelectMany(n => dialog.Controls.Find(n, true)).Cast<Button>()
                        .Single(b => Equals(b.Tag, ZenlaDex.Framework.GenericDialog.GenericDialogResult.Yes)).PerformClick();
                    return true;
                };
                area.NewReport();
                StandardTextControl standardTexts = ControllerRegistry.Instance.StandardTextController.StandardTextControl;
                var personal = Field<TreeView>(standardTexts, "treeUser");
                Func<TreeNode> node = () => personal.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).SingleOrDefault(n => n.Text == "My gallbladder");
                Func<XElement> kept = () => XDocument.Load(Path.Combine(area.Login.DataFolder, "ris.xml")).Root.Elements("StandardReport").SingleOrDefault(r => (string)r.Attribute("Code") == "MYGB");

                personal.SelectedNode = personal.Nodes[0];
                Field<Button>(standardTexts, "btnNew").PerformClick();
                DisplayTests.PumpUntil(() => node() != null);
                Assert.Equal("11", (string)kept().Attribute("User"));
                Assert.Contains("Gallbladder normal.", (string)kept().Attribute("Text"));

                // The text clicked (the tree takes the focus, then the node), LR_EDIT: more typed at its end is kept after it.
                Action click = () =>
                {
                    typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(personal, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                    personal.SelectedNode = node();
                };
                click();
                Field<Button>(standardTexts, "btnEdit").PerformClick();
                DisplayTests.PumpUntil(() => ((string)kept().Attribute("Text")).Contains("advised"));
                Assert.Matches(">Gallbladder normal\\. Follow-up advised\\.\\s*<", (string)kept().Attribute("Text"));
                click();
                Assert.True(Field<Button>(standardTexts, "btnDelete").Enabled);
                Field<Button>(standardTexts, "btnDelete").PerformClick();
                DisplayTests.PumpUntil(() => node() == null);
                Assert.Null(kept());
            }
        }

        /// <summary>
        /// Under the personal header: LR_NEW_FOLDER, a folder's code and name, OK; the folder clicked, LR_DELETE, LR_YES.
        /// A shared text chosen then, LR_COPY: nothing is kept in the folder that is gone; the personal header clicked,
        /// LR_COPY, a code and name, OK: the copy is kept at the top of the personal texts, and shown there.
        /// </summary>
        [Fact]
        public void ASharedTextCopiedAfterThePersonalFolderChosenWasDeletedIsNotKeptInTheDeletedFolder()
        {
            using (var area = new ReportJobTests.ReportingArea())
            {
                area.Answer = dialog =>
                {
                    if (dialog is StandardTextEditor)
                    {
                        if (!dialog.Enabled)
                            return true;
                        bool folder = dialog.Text == "LR_STANDARD_TEXT_NEW_FOLDER";
                        Field<TextBox>(dialog, "codeField").Text = folder ? "MYFOLDER" : "MYFRAC";
                        Field<TextBox>(dialog, "nameField").Text = folder ? "My folder" : "My fracture";
                        Field<Button>(dialog, "okButton").PerformClick();
                        return true;
                    }
                    if (!dialog.Controls.Find("messageRichTextBox", true).Any(c => c.Text == "LR_STANDARD_TEXT_DELETE_FOLDER"))
                        return false;
                    new[] { "cmdButton1", "cmdButton2", "cmdButton3" }.SelectMany(n => dialog.Controls.Find(n, true)).Cast<Button>()
                        .Single(b => Equals(b.Tag, ZenlaDex.Framework.GenericDialog.GenericDialogResult.Yes)).PerformClick();
                    return true;
                };
                area.NewReport();
                StandardTextControl standardTexts = ControllerRegistry.Instance.StandardTextController.StandardTextControl;
                var personal = Field<TreeView>(standardTexts, "treeUser");
                var shared = Field<TreeView>(standardTexts, "tree");
                Func<TreeNodeCollection, string, TreeNode> node = null;
                node = (nodes, text) => nodes.Cast<TreeNode>().Select(n => n.Text == text ? n : node(n.Nodes, text)).FirstOrDefault(n => n != null);
                Func<string, XElement[]> kept = code => XDocument.Load(Path.Combine(area.Login.DataFolder, "ris.xml")).Root.Elements("StandardReport").Where(r => (string)r.Attribute("Code") == code).ToArray();

                personal.SelectedNode = personal.Nodes[0];
                Field<Button>(standardTexts, "btnNewFolder").PerformClick();
                DisplayTests.PumpUntil(() => node(personal.Nodes, "My folder") != null);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(personal, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                personal.SelectedNode = node(personal.Nodes, "My folder");
                Field<Button>(standardTexts, "btnDelete").PerformClick();
                DisplayTests.PumpUntil(() => node(personal.Nodes, "My folder") == null);
                Assert.Empty(kept("MYFOLDER"));

                shared.SelectedNode = node(shared.Nodes, "Fracture");
                Field<Button>(standardTexts, "btnCopyToPersonal").PerformClick();
                personal.SelectedNode = personal.Nodes[0];
                Field<Button>(standardTexts, "btnCopyToPersonal").PerformClick();
                DisplayTests.PumpUntil(() => node(personal.Nodes, "My fracture") != null);
                Assert.Equal(new[] { "0" }, kept("MYFRAC").Select(r => (string)r.Attribute("Parent")));
            }
        }
    }
}
