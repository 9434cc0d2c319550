/*
 * Sends security operation logs to KS2_JDSafe.SaveJDSafeLogForJDJos, tagged with the current user
 * ID, local time and the cached MAC address, and masks receiver fields for display. The Async
 * overloads hand the matching Sync overload to a delegate's BeginInvoke, so the work runs on a
 * pool thread and the caller does not wait for it or see its outcome. The file overload adds an
 * MD5 of the file, and HideValue chooses a masking rule by field name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Torvoza.Kingshop.JDSafe
{
    /// <summary>
    /// 京东安全日志
    /// </summary>
    public static class JDSafeLog
    {
        /// <summary>
        /// These delegate shapes match the two Sync overloads, so method group conversion binds the
        /// right overload for BeginInvoke.
        /// </summary>
        private delegate void SaveJDSafeLogDelegate(string ClassName, string KSCustomer_ID, string OperationContent, string TouchNumber);

        private delegate void SaveJDSafeLogDelegateFile(string ClassName, string KSCustomer_ID, string OperationContent, string TouchNumber, string fileName);

        public static void SaveJDSafeLogAsync(string ClassName, string KSCustomer_ID, string OperationContent, string TouchNumber)
        {
            SaveJDSafeLogDelegate save = SaveJDSafeLogSync;
            // No completion callback or state is passed; the call returns as soon as the work is
            // queued.
            save.BeginInvoke(ClassName, KSCustomer_ID, OperationContent, TouchNumber, null, null);
        }

        public static void SaveJDSafeLogAsync(string ClassName, string KSCustomer_ID, string OperationContent, string TouchNumber, string fileName)
        {
            SaveJDSafeLogDelegateFile saveWithFile = SaveJDSafeLogSync;
            saveWithFile.BeginInvoke(ClassName, KSCustomer_ID, OperationContent, TouchNumber, fileName, null, null);
        }

        public static void SaveJDSafeLogSync(string ClassName, string KSCustomer_ID, string OperationContent, string TouchNumber)
        {
            // Passes the fields by position; the time is formatted as yyyy-MM-dd HH:mm:ss, and the
            // first read of GlobalJDSafe.Computer triggers the hardware lookup.
            Torvoza.Kingshop.Agent.KS2_JDSafe.SaveJDSafeLogForJDJos(ClassName, KSCustomer_ID, Torvoza.Common.GlobalObject.UserID, "#ClientID#", OperationContent, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), TouchNumber, GlobalJDSafe.Computer.MacAddress);
        }

        public static void SaveJDSafeLogSync(string ClassName, string KSCustomer_ID, string OperationContent, string TouchNumber, string fileName)
        {
            string fileMD5 = string.Empty;
            // A null or empty fileName logs with an empty fileMD5; a named file that does not
            // exist ends the method, so nothing is logged.
            if (!string.IsNullOrEmpty(fileName))
            {
                if (!File.Exists(fileName))
                {
                    return;
                }
                fileMD5 = GetMD5HashFromFile(fileName);
            }


            // Builds the same fields as the four-argument overload, but by key, with TouchNumber
            // sent as order_ids and the file hash added.
            Dictionary<string, string> para = new Dictionary<string, string>();
            para["ClassName"] = ClassName;
            para["KSCustomer_ID"] = KSCustomer_ID;
            para["user_id"] = Torvoza.Common.GlobalObject.UserID;
            para["user_ip"] = "#ClientID#";
            para["OperationContent"] = OperationContent;
            para["OperationTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            para["order_ids"] = TouchNumber;
            para["MacAddress"] = GlobalJDSafe.Computer.MacAddress;
            para["fileMD5"] = fileMD5;
            Torvoza.Kingshop.Agent.KS2_JDSafe.SaveJDSafeLogForJDJos(para);

        }

        public static string GetMD5HashFromFile(string fileName)
        {
            // FileShare.ReadWrite lets the hash be taken while other processes still have the file
            // open for writing.
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte, so the 16-byte digest becomes a
                // 32-character string.
                sb.Append(retVal[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 根据模块类型将值数据脱敏
        /// </summary>
        /// <param name="moduleName">模块类型</param>
        /// <param name="value">值</param>
        /// <returns>脱敏后文本</returns>
        public static string HideValue(string moduleName, string value)
        {
            // Mobile and phone fields share one rule; any other module name, null included,
            // returns the value unchanged.
            switch (moduleName)
            {
                case "ReceiverMobile":
                    return HideMobile(value);
                case "ReceiverPhone":
                    return HideMobile(value);
                case "ReceiverName":
                    return HideName(value);
                case "ReceiverAddress":
                    return HideAddress(value);
                default:
                    return value;
            }
        }


        #region 脱敏

        /// <summary>
        /// 脱敏手机号码
        /// </summary>
        /// <param name="mobile">手机号码</param>
        /// <returns></returns>
        public static string HideMobile(string mobile)
        {
            // The value must not be null, because Trim is called on it.
            mobile = mobile.Trim();
            if (string.IsNullOrWhiteSpace(mobile) || mobile.Length < 8)
            {
                return mobile;
            }

            char[] valueChar = mobile.ToCharArray();

            // Same rule as DesensitizationPhone: for "13812345678", indices 6 down to 3 become
            // stars, giving "138****5678".
            for (int i = 0; i < 4; i++)
            {
                valueChar[mobile.Length - 5 - i] = '*';
            }

            return new string(valueChar);
        }

        /// <summary>
        /// 脱敏姓名
        /// </summary>
        /// <param name="name">姓名</param>
        /// <returns></returns>
        public static string HideName(string name)
        {
            name = name.Trim();
            if (string.IsNullOrWhiteSpace(name) || name.Length < 2)
            {
                return name;
            }

            char[] valueChar = name.ToCharArray();
            // Only the first character is hidden, so "abc" becomes "*bc".
            valueChar[0] = '*';

            return new string(valueChar);
        }

        /// <summary>
        /// 脱敏地址
        /// </summary>
        /// <param name="address">地址</param>
        /// <returns></returns>
        public static string HideAddress(string address)
        {
            address = address.Trim();
            int len = address.Length;
            if (address.Length < 4)
            {
                return address;
            }

            // A 9-character address keeps 3 visible characters; from 27 characters on, the cap of
            // 8 applies.
            int visibleLength = len / 3;
            if (visibleLength > 8)
            {
                visibleLength = 8;
            }

            char[] valueChar = address.ToCharArray();

            for (int i = visibleLength; i < len; i++)
            {
                valueChar[i] = '*';
            }

            return new string(valueChar);
        }

        #endregion
    }
}
