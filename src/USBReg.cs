/*
 * Switches USB storage driver control by moving its HKLM service key between the real name and a
 * copy whose name ends in a space. The Start value is read or written on whichever of the two keys
 * exists, the real one first. Moving is done by copying values and immediate subkeys to the
 * destination and then deleting the source tree, since RegistryKey offers no rename.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

/// <summary>
/// USBレジストリの共通クラス
/// </summary>
public static class USBReg
{
    //レジストリキー
    private static string REAL_REG_PATH = @"SYSTEM\CurrentControlSet\Services\USBSTOR";//
    /// <summary>
    /// Same path as the real key plus a trailing space, so both names can exist side by side as
    /// different keys.
    /// </summary>
    private static string FAKE_REG_PATH = @"SYSTEM\CurrentControlSet\Services\USBSTOR ";//※USBSTORの後の半角スペース付記

    /// <summary>
    /// Startの値を取得する
    /// </summary>
    /// <returns>USBSTORドライバの開始方法を示す設定値</returns>
    public static int GetStartValue()
    {
        // The key from GetRegTarget is opened for writing and disposed here; if Start is absent
        // GetValue returns null and ToString throws.
        using (RegistryKey oUsbReg = GetRegTarget())
        {
            return int.Parse(oUsbReg.GetValue("Start").ToString());
        }
    }

    /// <summary>
    /// Startの値を設定する
    /// </summary>
    /// <param name="intValue">USBSTORドライバの開始方法を示す設定値</param>
    public static void SetStartValue(int intValue)
    {
        using (RegistryKey oUsbReg = GetRegTarget())
        {
            oUsbReg.SetValue("Start", intValue);
        }
    }

    /// <summary>
    /// 実際のUSBサービスレジストリがあるか
    /// </summary>
    public static int IsRealUSBSTOR()
    {
        // Returns 1 when the real key exists, 0 when only the space-suffixed key exists, -1 when
        // neither; each key is opened and closed right away, so only its existence matters.
        RegistryKey oRegValue = Registry.LocalMachine.OpenSubKey(REAL_REG_PATH, true);
        if (oRegValue != null)
        {
            oRegValue.Close();
            return 1;//制定値
        }
        oRegValue = Registry.LocalMachine.OpenSubKey(FAKE_REG_PATH, true);
        if (oRegValue != null)
        {
            oRegValue.Close();
            return 0;//制定値
        }
        return -1;//デフォルト値
    }
    
    /// <summary>
    /// Prefers the real key; the caller owns the returned open key and must dispose it. When
    /// neither key exists a NullReferenceException with a message is thrown instead of returning
    /// null.
    /// </summary>
    private static RegistryKey GetRegTarget()
    {
        RegistryKey oRegValue = Registry.LocalMachine.OpenSubKey(REAL_REG_PATH, true);
        if (oRegValue == null)
        {
            oRegValue = Registry.LocalMachine.OpenSubKey(FAKE_REG_PATH, true);
            if (oRegValue == null)
            {
                throw new System.NullReferenceException("レジストリが用意されていません。");
            }
        }
        return oRegValue;
    }

    /// <summary>
    /// フェイクレジストリから実際のレジストリにポート制御を切り替える
    /// または、実際のレジストリからフェイクレジストリにポート制御を切り替える
    /// </summary>
    /// <param name="bParam">true:制御解除"USBSTOR"、false:制御設定"USBSTOR "</param>
    public static bool RegChangingRealFake(bool bParam)
    {
        bool bResult = false;
        // HklmRegNameChange takes the destination first, so true copies the space-suffixed key
        // back to the real name and false moves the real key away. Example:
        // RegChangingRealFake(false) creates "USBSTOR " from "USBSTOR" and then deletes "USBSTOR".
        if (bParam == true)
            bResult = HklmRegNameChange(REAL_REG_PATH, FAKE_REG_PATH);
        else
            bResult = HklmRegNameChange(FAKE_REG_PATH, REAL_REG_PATH);

        return bResult;
    }
    
    //キー名を変更する
    //        キーの値と一階層下のサブキーを作成(コピー)、コピーしたら古いレジストリを削除
    //        今回は、HKLMのみの実施
    private static bool HklmRegNameChange(string strDest, string strSrc)
    {
        //移動先を作成する
        RegistryKey keyDEST = Registry.LocalMachine.CreateSubKey(strDest);
        // The source is opened read-only since it is only read here and later deleted through
        // Registry.LocalMachine; if it does not exist keySRC is null and GetValueNames throws
        // before anything is deleted, while the destination created above remains.
        RegistryKey keySRC = Registry.LocalMachine.OpenSubKey(strSrc);

        //キーにある値をコピーする
        string[] vNames = keySRC.GetValueNames();
        foreach (string vName in vNames)
        {
            // GetValueKind keeps each value's registry type, so binary or DWORD values are written
            // back with the same kind instead of as strings.
            RegistryValueKind vKind = keySRC.GetValueKind(vName);
            object value = keySRC.GetValue(vName);
            if (value != null)
                keyDEST.SetValue(vName, value, vKind);
        }

        // サブキーをコピー
        string[] subKeys = keySRC.GetSubKeyNames();
        // Only one level of subkeys is copied, each with its own values.
        foreach (string subKey in subKeys)
        {
            //キーにあるキーをコピーする
            RegistryKey key1 = Registry.LocalMachine.CreateSubKey(strDest + @"\" + subKey);
            RegistryKey key2 = Registry.LocalMachine.OpenSubKey(strSrc + @"\" + subKey);
            //キーにある値をコピーする
            string[] vNames2 = key2.GetValueNames();
            foreach (string vName2 in vNames2)
            {
                RegistryValueKind vKind = key2.GetValueKind(vName2);
                object value = key2.GetValue(vName2);
                key1.SetValue(vName2, value, vKind);
            }
            key1.Close();
            key2.Close();
        }
        // Both handles are closed before the delete, and the source is removed only after every
        // copy step succeeded, since an exception earlier leaves it in place; the method never
        // returns false, failures surface as exceptions.
        keyDEST.Close();
        keySRC.Close();
        
        //古いレジストリを削除する
        Registry.LocalMachine.DeleteSubKeyTree(strSrc);
        return true;
    }
}
