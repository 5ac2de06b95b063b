using UnityEngine;
using System.IO;

namespace UnityEditor.XCodeEditor
{
    public class XClass : System.IDisposable
    {
        private string filePath;
        public XClass(string fPath)
        {
            filePath = fPath;
            // Only logs when the file is missing; the object is still built.
            if (!File.Exists(filePath))
            {
                Debug.LogError(filePath + "路径下文件不存在");
                return;
            }
        }
        public void WriteBelow(string below, string text)
        {
            StreamReader sr = new StreamReader(filePath);
            string str = sr.ReadToEnd();
            sr.Close();
            int n = str.IndexOf(below);
            if (n == -1)
            {
                Debug.LogError(filePath + "中没有找到标致" + below);
                return;
            }
            // Searching back from the marker's end finds the newline closing its line when the
            // marker ends that line, so text goes below it; otherwise it goes above the marker's
            // line, at the start of the file when that is the first line.
            var endIndex = System.Math.Max(0, str.LastIndexOf("\n", n + below.Length));
            str = str.Substring(0, endIndex) + "\n" + text + "\n" + str.Substring(endIndex);
            StreamWriter sw = new StreamWriter(filePath);
            sw.Write(str);
            sw.Close();
        }

        public void Replace(string below, string newText)
        {
            StreamReader sr = new StreamReader(filePath);
            string str = sr.ReadToEnd();
            sr.Close();
            int n = str.IndexOf(below);
            if (n == -1)
            {
                Debug.LogError(filePath + "中没有找到标致" + below);
                return;
            }
            // Every occurrence is replaced, not only the one found above.
            str = str.Replace(below, newText);
            StreamWriter sw = new StreamWriter(filePath);
            sw.Write(str);
            sw.Close();
        }

        public void Dispose()
        {
        }
    }
}
