using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace CME_Part3
{
    public class RegistryAddRemove
    {
        // Add remove method that simply uses a boolean as a trigger (true when checkbox is ticked)
        public static void AddRemoveTweak(CheckBox checkBoxTweak, string registryPath, string registryValueName = null, string registryValue = null, bool classesroot = true, bool dword = false)
        {
            if (checkBoxTweak.Checked)
            {
                // With classesroot false, the key is created under CurrentUser.
                RegistryKey key = classesroot ? Registry.ClassesRoot.CreateSubKey(registryPath) : Registry.CurrentUser.CreateSubKey(registryPath);

                if (key != null) // If the new/edited keys were created or found successfully
                {
                    // A null value name with a value writes the key's default value.
                    if (registryValue != null) // pass null if there's nothing to edit/write
                    {
                        if (dword)
                            key.SetValue(registryValueName, registryValue, RegistryValueKind.DWord);
                        else
                            key.SetValue(registryValueName, registryValue);
                    }

                    key.Close();
                }
            }
            else
            {
                // Unticking reuses the check routine with onlyCheck false, so it deletes only when
                // the key is found.
                RegistryConfirmationCheck(checkBoxTweak, registryPath, classesroot, false); // Delete tweaks if checkBoxTweak is unticked
            }
        }

        public static void RegistryConfirmationCheck(CheckBox checkBoxTweak, string registryPath, bool classesroot = true, bool onlyCheck = true)
        {
            string command = "";
            string preCommandRegKey = registryPath;
            if (!onlyCheck)
            {
                // When deleting, the path must contain a backslash, or LastIndexOf returns -1 and
                // Substring(0, -1) throws.
                int stringPos = registryPath.LastIndexOf(@"\", StringComparison.Ordinal);
                // For example, "Directory\Background\shell\X\command" gives command "command" and
                // preCommandRegKey "Directory\Background\shell\X".
                command = registryPath.Substring(stringPos + 1);
                preCommandRegKey = registryPath.Substring(0, stringPos);
            }

            // ClassesRoot hive registry section
            if (classesroot)
            {
                // The key is opened read-only just to see whether it exists; deletion goes through
                // the hive root.
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(registryPath);

                if (key != null)
                {
                    key.Close();
                    // A check only ever ticks the box and never unticks it, so a missing key
                    // leaves the current state as it is.
                    if (onlyCheck)
                    {
                        checkBoxTweak.Checked = true;
                    }
                    else
                    {
                        // Remove key tree from registry
                        if (command == "command") // In theory this means that this is a tweak inside Directory\Background\shell or similar.
                        {
                            // Deleting the parent removes the whole verb, not just its command
                            // subkey, so no empty shell entry stays behind.
                            Registry.ClassesRoot.DeleteSubKeyTree(preCommandRegKey);
                        }
                        else
                        {
                            Registry.ClassesRoot.DeleteSubKeyTree(registryPath);
                        }
                    }
                }
            }

            // CurrentUser hive registry section
            else
            {
                // With classesroot false, checks and deletes act on CurrentUser, where the key is created.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath);

                if (key != null)
                {
                    key.Close();
                    if (onlyCheck)
                    {
                        checkBoxTweak.Checked = true;
                    }
                    else
                    {
                        // Remove key tree from registry
                        if (command == "command") // In theory this means that this is a tweak inside Directory\Background\shell or similar.
                        {
                            Registry.CurrentUser.DeleteSubKeyTree(preCommandRegKey);
                        }
                        else
                        {
                            Registry.CurrentUser.DeleteSubKeyTree(registryPath);
                        }
                    }
                }
            }
        }
    }
}
