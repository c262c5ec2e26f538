/*
 * Declares three P/Invoke entry points into a native library that take managed byte arrays and
 * integer sizes, and holds a 16-byte key array in a public static field that any code can read or
 * overwrite.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

public class AES4USBPortLocker
{
    #region DLLインポートエリア

    /// <summary>
    /// The library is named by a relative path, so where it is found depends on the process's
    /// current directory; each byte array keeps the length the caller allocated.
    /// </summary>
    [DllImport(@".\CCACryptLM.dll")]
    [SuppressMessage("Microsoft.Design", "CA1060:PInvokesShouldNotBeVisible")]
    public static extern void setKey(
        byte[] key);

    [DllImport(@".\CCACryptLM.dll")]
    [SuppressMessage("Microsoft.Design", "CA1060:PInvokesShouldNotBeVisible")]
    public static extern int getEncryptionBufferSize(
         int inSize);

    [DllImport(@".\CCACryptLM.dll")]
    [SuppressMessage("Microsoft.Design", "CA1060:PInvokesShouldNotBeVisible")]
    public static extern int getEncryption(
        byte[] inData,
         int inSize,
        byte[] outData);

    #endregion

    /// <summary>
    /// 暗号キー
    /// </summary>
    public static byte[] cryptKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
}
