/*
 * Builds a small window with two checkboxes, each tied to one registry key and command; a box
 * starts ticked when its key already exists, and toggling it writes or deletes that key.
 */
using System;
using System.Windows.Forms;

namespace CME_Part3.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Form form = new Form { Text = "CME_Part3", Width = 360, Height = 120 };
            AddTweak(form, "Open command window here", @"Directory\Background\shell\CmdHere\command", "cmd.exe /s /k pushd \"%V\"", 10);
            AddTweak(form, "Edit with Notepad", @"*\shell\EditNotepad\command", "notepad.exe \"%1\"", 40);
            Application.Run(form);
        }

        private static void AddTweak(Form form, string text, string registryPath, string registryValue, int top)
        {
            CheckBox checkBox = new CheckBox { Text = text, Left = 10, Top = top, AutoSize = true };
            // Runs before the handler is attached, so setting the starting tick does not itself
            // fire a registry write.
            RegistryAddRemove.RegistryConfirmationCheck(checkBox, registryPath);
            checkBox.CheckedChanged += (sender, e) => RegistryAddRemove.AddRemoveTweak(checkBox, registryPath, null, registryValue);
            form.Controls.Add(checkBox);
        }
    }
}
