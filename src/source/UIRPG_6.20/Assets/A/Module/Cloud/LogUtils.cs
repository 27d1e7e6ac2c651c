/*
 * Provides one lazily created logger. It echoes each message through OVal.print and appends it to
 * log.txt in the persistent data folder as one line, prefixed with the local time in sortable "s"
 * form.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.A.Module.Cloud
{
    /// <summary>
    /// 日志：写入 persistentDataPath/log.txt
    /// </summary>
    public class LogUtils
    {
        private static LogUtils instance;

        public static LogUtils GetInstance()
        {
            if (instance == null)
            {
                instance = new LogUtils();
            }
            return instance;
        }

        public void WriteLog(string msg)
        {
            OVal.print(msg);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), DateTime.Now.ToString("s") + " " + msg + "\n");
        }
    }
}
