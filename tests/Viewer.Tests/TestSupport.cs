/*
 * Gives tests a private Mono registry and a way to operate modal dialogs. TestRegistry's static
 * constructor points Mono at a fresh temp folder, so HKEY_LOCAL_MACHINE writes land there. Store
 * encrypts text with the program key, in the form the app reads back. Dialogs polls open forms on
 * a UI timer while an action blocks in a modal loop, letting each test read and close those
 * dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SelectMain;
using Xunit;

// 画面とレジストリを共有するため、テストは順に実行する
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Viewer.Tests
{
    /// <summary>
    /// 一時フォルダに置いたMonoのレジストリ(HKEY_LOCAL_MACHINE)を扱う
    /// </summary>
    internal static class TestRegistry
    {
        static TestRegistry()
        {
            string strPath = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid().ToString("N"));
            // A new GUID per run gives every test run an empty registry store.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strPath);
        }

        /// <summary>
        /// AES4USBPortLockerで暗号化する
        /// </summary>
        public static byte[] Encrypt(byte[] key, string text)
        {
            byte[] bytIn = Encoding.UTF8.GetBytes(text);
            // The buffer is sized for the encrypted output, then trimmed to the byte count
            // getEncryption returns. For example, 23 input bytes give 32.
            byte[] bytOut = new byte[AES4USBPortLocker.getEncryptionBufferSize(bytIn.Length)];
            AES4USBPortLocker.setKey(key);
            int intSize = AES4USBPortLocker.getEncryption(bytIn, bytIn.Length, bytOut);
            Array.Resize(ref bytOut, intSize);
            return bytOut;
        }

        /// <summary>
        /// HKEY_LOCAL_MACHINEのキーを作成して開く
        /// </summary>
        public static RegistryKey CreateKey(string path)
        {
            return Registry.LocalMachine.CreateSubKey(path);
        }

        /// <summary>
        /// SelectRegのキーに値を書き込む(nullなら削除する)
        /// </summary>
        public static void Store(string name, byte[] value)
        {
            using (RegistryKey oKey = CreateKey(SelectReg.REG_PATH))
            {
                // A null value removes the name. Passing false means a name that is already
                // missing is not an error.
                if (value == null)
                    oKey.DeleteValue(name, false);
                else
                    oKey.SetValue(name, value, RegistryValueKind.Binary);
            }
        }

        /// <summary>
        /// プログラムの暗号キーで暗号化して書き込む
        /// </summary>
        public static void Store(string name, string text)
        {
            // Uses the same key the forms receive, so the app can decrypt what the tests store.
            Store(name, Encrypt(Viewer.Program.cryptKey, text));
        }
    }

    /// <summary>
    /// モーダル画面(メッセージボックス、ファイル選択画面)を操作する
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// action の実行中に開いたモーダル画面ごとに handle を呼ぶ(handle は画面を閉じること)
        /// </summary>
        public static void WhileModal(Action action, Action<Form> handle)
        {
            // Remembers forms already handed over, so a dialog that is still closing is not
            // handled twice.
            HashSet<Form> handled = new HashSet<Form>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                // A WinForms timer ticks on the UI thread, so it still fires while action is
                // blocked inside ShowDialog's message loop.
                timer.Tick += delegate
                {
                    foreach (Form frm in Application.OpenForms)
                    {
                        if (frm.Modal && frm.Visible && handled.Add(frm))
                        {
                            handle(frm);
                            // Handles one form per tick. Any further dialog is picked up on the
                            // next tick, after handle may have changed OpenForms.
                            return;
                        }
                    }
                };
                timer.Start();
                // Returns only after every modal opened by action has been closed, and the timer
                // is disposed afterwards.
                action();
            }
        }

        /// <summary>
        /// action の実行中に表示されたメッセージボックスを閉じ、その本文を返す
        /// </summary>
        public static List<string> Messages(Action action)
        {
            List<string> messages = new List<string>();
            WhileModal(action, frm =>
            {
                // Reads the non-public msgbox_text field of the message form. If the form has no
                // such field, field is null and the handler throws.
                FieldInfo field = frm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                messages.Add((string)field.GetValue(frm));
                frm.Close();
            });
            return messages;
        }
    }
}
