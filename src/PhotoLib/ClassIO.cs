using System;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Windows;


namespace PhotoLib
{
    public class ClassIO
    {
        #region Logging

        static object _logLock = new object();
        static DateTime _logEndValidation = new DateTime(2012, 3, 19);


        #region AppDataFolder
        public static string AppDataFolder
        {
            get
            {
                return
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                    "\\GarbeZaApp";
            }
        }

        // The following duplicates AppConfig.StartupFolder, which is not useful for writing and reading 
        // because it goes up one folder
        // We want specific folder where ClickOnce puts the files.
        public static string StartupFolder
        {
            get
            {
                return
                    AppDomain.CurrentDomain.BaseDirectory +
                    "\\GarbeZaApp";
                }
        }

        #endregion
        public static object ReadClassFile(string fileName, Type theType)
        {
            TextReader reader = null;
            try
            {
                var serializer = new XmlSerializer(theType);
                reader = new StreamReader(fileName);
                var theClass = serializer.Deserialize(reader);
                reader.Close();
                reader = null;
                return theClass;
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        }

        public static void WriteClassFile(string fileName, object theClass, Type theType)
        {
            TextWriter writer = null;
            try
            {
                var serializer = new XmlSerializer(theType);
                writer = new StreamWriter(fileName);
                serializer.Serialize(writer, theClass);
                writer.Close();
                writer = null;
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        public static object CloneObject(object srcObject)
        {
            var serializer = new XmlSerializer(srcObject.GetType());
            var stream = new MemoryStream();
            serializer.Serialize(stream, srcObject);
            stream.Seek(0, SeekOrigin.Begin);
            var clone = serializer.Deserialize(stream);
            stream.Close();
            return clone;
        }
        public static void Log(string theMessage)
        {
            try
            {
                lock (_logLock)
                {


                    var logFileName = AppDataFolder + @"\ErrorLog.log";
                    var stream = new StreamWriter(logFileName, true);
                    stream.WriteLine(DateTime.Now.ToString() + " " + theMessage);
                    stream.Flush();
                    stream.Close();
                }
#if DEBUG
                // Stop the application here so that the message can be reviewed
                MessageBox.Show(theMessage,"Error");
#endif
            }
            catch
            {
                //we don't care
            }
        }
        public static void WriteLine(string logPath, string theMessage, bool showTime = false)
        {
            lock (_logLock)
            {
                if (showTime) Write(logPath, DateTime.Now.ToString() + " ");
                var stream = new StreamWriter(logPath, true);
                stream.WriteLine(theMessage);
                stream.Flush();
                stream.Close();
            }
        }
        public static void Write(string logPath, string theMessage)
        {
            lock (_logLock)
            {
                var stream = new StreamWriter(logPath, true);
                stream.Write(theMessage);
                stream.Flush();
                stream.Close();
            }
        }
        #endregion

        #region Validation Code

        public static bool CheckDate(DateTime theDate)
        {
            return true;
        }

        public static bool ValidatePath(string path, string folderName, bool autoCreate = false)
        {
            // A placebo.
            return true;
        }

        #endregion
    }
}
