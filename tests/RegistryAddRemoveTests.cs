/*
 * Exercises RegistryAddRemove and the lower-case registryAddRemove against real keys under a fixed
 * test subkey in HKCR and HKCU. Each test writes, checks or removes keys through the class, then
 * reads the hive directly to assert the result. Dispose deletes the whole test tree in both hives
 * after every test, so tests do not see each other's keys.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Xunit;

namespace CME_Part3.Tests
{
    public class RegistryAddRemoveTests : IDisposable
    {
        private const string Root = "CME_Part3.Tests";

        public void Dispose()
        {
            // Passing false makes the delete a no-op when the tree is absent, so cleanup works
            // whatever the test created.
            Registry.ClassesRoot.DeleteSubKeyTree(Root, false);
            Registry.CurrentUser.DeleteSubKeyTree(Root, false);
        }

        private static CheckBox Box(bool ticked)
        {
            return new CheckBox { Checked = ticked };
        }

        [Fact]
        public void TickedBoxWritesKeyAndValue()
        {
            RegistryAddRemove.AddRemoveTweak(Box(true), Root + @"\shell\X\command", null, "run.exe");
            // The false then true arguments select HKCU and a DWord value, so the string "1" is
            // stored as the number 1.
            RegistryAddRemove.AddRemoveTweak(Box(true), Root + @"\User", "Flag", "1", false, true);
            // With no value name or data, only the empty key is created.
            RegistryAddRemove.AddRemoveTweak(Box(true), Root + @"\Empty");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(Root + @"\shell\X\command"))
            {
                Assert.Equal("run.exe", key.GetValue(null));
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Root + @"\User"))
            {
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("Flag"));
                Assert.Equal(1, key.GetValue("Flag"));
            }
            // Shows the user-hive write did not also land in HKCR.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Root + @"\User"));
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(Root + @"\Empty"))
            {
                Assert.Empty(key.GetValueNames());
            }
        }

        [Fact]
        public void UntickedBoxDeletesKey()
        {
            Registry.ClassesRoot.CreateSubKey(Root + @"\shell\X\command").Close();
            Registry.ClassesRoot.CreateSubKey(Root + @"\Parent\Child").Close();
            // Creates the HKCU key through the method itself so its removal can be checked below.
            RegistryAddRemove.AddRemoveTweak(Box(true), Root + @"\User\Child", classesroot: false);

            RegistryAddRemove.AddRemoveTweak(Box(false), Root + @"\shell\X\command");
            RegistryAddRemove.AddRemoveTweak(Box(false), Root + @"\Parent\Child");
            // Removing a key under a missing parent must neither throw nor create the parent.
            RegistryAddRemove.AddRemoveTweak(Box(false), Root + @"\Missing\Child");
            RegistryAddRemove.AddRemoveTweak(Box(false), Root + @"\User\Child", classesroot: false);

            // For a path ending in command, the verb key X above it is removed too. For
            // Parent\Child only Child goes. In both cases the next key up remains.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Root + @"\shell\X"));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(Root + @"\shell"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Root + @"\Parent\Child"));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(Root + @"\Parent"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Root + @"\Missing"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(Root + @"\User\Child"));
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(Root + @"\User"));
        }

        [Fact]
        public void CheckTicksBoxOnlyWhenKeyExists()
        {
            Registry.ClassesRoot.CreateSubKey(Root + @"\Present").Close();
            RegistryAddRemove.AddRemoveTweak(Box(true), Root + @"\User", classesroot: false);
            CheckBox present = Box(false), user = Box(false), ticked = Box(true), unticked = Box(false);

            RegistryAddRemove.RegistryConfirmationCheck(present, Root + @"\Present");
            RegistryAddRemove.RegistryConfirmationCheck(user, Root + @"\User", false);
            // The check only ever sets the tick: a box already ticked stays ticked although its
            // key is missing.
            RegistryAddRemove.RegistryConfirmationCheck(ticked, Root + @"\Missing");
            RegistryAddRemove.RegistryConfirmationCheck(unticked, Root + @"\Missing");

            Assert.True(present.Checked);
            Assert.True(user.Checked);
            Assert.True(ticked.Checked);
            Assert.False(unticked.Checked);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OlderCopyAppliesChecksAndRemoves(bool classesroot)
        {
            // Runs the same write, check and remove steps through registryAddRemove once per hive,
            // expecting the same results as RegistryAddRemove.
            string path = Root + @"\shell\Old\command";
            RegistryKey hive = classesroot ? Registry.ClassesRoot : Registry.CurrentUser;
            CheckBox box = Box(false);

            registryAddRemove.addRemoveTweak(Box(true), path, null, "run.exe", classesroot);
            registryAddRemove.registryConfirmationCheck(box, path, classesroot);
            Assert.True(box.Checked);
            using (RegistryKey key = hive.OpenSubKey(path))
            {
                Assert.Equal("run.exe", key.GetValue(null));
            }

            box.Checked = false;
            // An unticked box with null data removes the key, taking the verb key Old with it.
            registryAddRemove.addRemoveTweak(box, path, null, null, classesroot);
            Assert.Null(hive.OpenSubKey(Root + @"\shell\Old"));
        }
    }
}
