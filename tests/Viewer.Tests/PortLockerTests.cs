/*
 * Covers three areas: AES round trips between the test encryptor and SelectCommon, the USBReg
 * helpers that read, write and rename the USBSTOR service key, and the SelectTemplate window
 * style.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;
using SelectMain;
using Xunit;

namespace Viewer.Tests
{
    public class PortLockerTests
    {
        private const string REAL = @"SYSTEM\CurrentControlSet\Services\USBSTOR";
        /// <summary>
        /// This is the same path with a trailing space. RegChangingRealFake moves the key between
        /// these two names.
        /// </summary>
        private const string FAKE = @"SYSTEM\CurrentControlSet\Services\USBSTOR ";

        [Fact]
        public void 暗号化したデータをSelectCommonで復号できる()
        {
            byte[] key = new byte[16];
            key[0] = 0x5A;
            byte[] bytEnc = TestRegistry.Encrypt(key, "パスワード12345678");
            // UTF-8 gives 5×3 + 8 = 23 bytes, and PKCS7 pads up to the next multiple of 16, which
            // gives 32.
            Assert.Equal(32, bytEnc.Length); // 23バイト + パディング

            byte[] bytDec = null;
            SelectCommon.g_getDecryption(key, bytEnc, ref bytDec);
            Assert.Equal("パスワード12345678", new string(SelectCommon.g_getBytToChr(bytDec, SelectCommon.CONV_CHR.CONV_UTF8)));
            // A key different from the one used to encrypt is expected to throw when the padding
            // is checked.
            Assert.Throws<CryptographicException>(() => SelectCommon.g_getDecryption(new byte[16], bytEnc, ref bytDec));
        }

        [Fact]
        public void USBSTORのStartを読み書きし_実キーと偽キーを切り替える()
        {
            using (RegistryKey oKey = TestRegistry.CreateKey(REAL))
            {
                oKey.SetValue("Start", 3);
                oKey.CreateSubKey("Enum").SetValue("Count", 1);
            }
            // IsRealUSBSTOR returns 1 while the key sits under the real name, 0 under the fake
            // name, and -1 once the real key is deleted.
            Assert.Equal(1, USBReg.IsRealUSBSTOR());
            Assert.Equal(3, USBReg.GetStartValue());
            USBReg.SetStartValue(4);

            // Switching to the fake name carries the Start value and the Enum subkey along with
            // the key.
            Assert.True(USBReg.RegChangingRealFake(false));
            Assert.Equal(0, USBReg.IsRealUSBSTOR());
            Assert.Equal(4, USBReg.GetStartValue());
            Assert.Equal(1, Registry.LocalMachine.OpenSubKey(FAKE + @"\Enum").GetValue("Count"));

            Assert.True(USBReg.RegChangingRealFake(true));
            Assert.Equal(1, USBReg.IsRealUSBSTOR());
            Registry.LocalMachine.DeleteSubKeyTree(REAL);
            Assert.Equal(-1, USBReg.IsRealUSBSTOR());
        }

        [Fact]
        public void フォーカス用画面はアイコン付きで閉じるボタンが無効()
        {
            using (SelectTemplate frm = new SelectTemplate())
            {
                frm.Show();
                Assert.NotNull(frm.Icon);
                // CreateParams is protected, so the test reads it by reflection. It requires bit
                // 0x200 of ClassStyle to be set.
                CreateParams cp = (CreateParams)typeof(Form).GetProperty("CreateParams", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                Assert.Equal(0x200, cp.ClassStyle & 0x200);
            }
        }
    }
}
