/*
 * Creates or deletes registry keys under HKEY_CLASSES_ROOT or HKEY_CURRENT_USER to match a
 * checkbox, and ticks the checkbox when a key already exists. Unticking routes through
 * registryConfirmationCheck with onlyCheck false. Deleting a path that ends in "command" removes
 * its parent key instead.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace CME_Part3
{
    public class registryAddRemove
    {
        public static void addRemoveTweak(CheckBox checkBoxTweak, string registryPath, string registryValueName = null, string registryValue = null, bool classesroot = true, bool dword = false)
        {
            RegistryKey reg;

            if (!checkBoxTweak.Checked)
            {
                registryConfirmationCheck(checkBoxTweak, registryPath, classesroot, false); //delete
            }
            else
            {
                if (classesroot)
                    reg = Registry.ClassesRoot.CreateSubKey(registryPath);
                else
                    reg = Registry.CurrentUser.CreateSubKey(registryPath);
                // With a null registryValue only the key is created and no value is written.
                if (registryValue != null)
                {
                    if (dword)
                        reg.SetValue(registryValueName, registryValue, RegistryValueKind.DWord);
                    else
                        reg.SetValue(registryValueName, registryValue);
                }
                reg.Close();
            }
        }

        public static void registryConfirmationCheck(CheckBox checkBoxTweak, string registryPath, bool classesroot = true, bool onlyCheck = true)
        {
            string last = "";
            string actualRegistryPath = registryPath;
            int pos;
            RegistryKey reg;

            if (!onlyCheck)
            {
                // The delete path needs at least one backslash in registryPath. For
                // "Directory\\shell\\Foo\\command", last is "command" and actualRegistryPath is
                // "Directory\\shell\\Foo".
                pos = registryPath.LastIndexOf("\\");
                last = registryPath.Substring(pos + 1);
                actualRegistryPath = registryPath.Substring(0, pos);
            }

            if (classesroot)
            {
                // Existence is always tested on the full registryPath, even when the parent key is
                // the one deleted. A missing key does nothing in either mode.
                reg = Registry.ClassesRoot.OpenSubKey(registryPath);
                if (reg != null)
                {
                    reg.Close();
                    // Check mode only ever sets Checked to true. It never clears a checkbox whose
                    // key is absent.
                    if (onlyCheck)
                        checkBoxTweak.Checked = true;
                    else
                    {
                        // Deleting the parent also removes the verb key that holds the command,
                        // and everything beneath it.
                        if (last == "command")
                            Registry.ClassesRoot.DeleteSubKeyTree(actualRegistryPath);
                        else
                            Registry.ClassesRoot.DeleteSubKeyTree(registryPath);
                    }
                }
            }
            else
            {
                reg = Registry.CurrentUser.OpenSubKey(registryPath);
                if (reg != null)
                {
                    reg.Close();
                    if (onlyCheck)
                        checkBoxTweak.Checked = true;
                    else
                    {
                        // Mirrors the HKEY_CLASSES_ROOT branch for HKEY_CURRENT_USER.
                        if (last == "command")
                            Registry.CurrentUser.DeleteSubKeyTree(actualRegistryPath);
                        else
                            Registry.CurrentUser.DeleteSubKeyTree(registryPath);
                    }
                }
            }
        }
    }
}
