/*
 * Builds paths under the user's roaming or local application-data folders and reads, writes,
 * renames and deletes files there, plus settings files serialized as XML. Most path methods take
 * the product and sub-product folder names from the AppDomain slots that ConfigAppDomain holds, so
 * ConfigAppDomain.InitAppDomain should run first; until then the resource defaults are used. Many
 * methods create missing folders and then apply a FileExistsAction to an existing file: delete it,
 * or switch to a free indexed name. The serialization helpers resolve a path this way and then
 * call Serializer. The last methods edit the host's library-path table through the Revit
 * UIControlledApplication.
 */
using System;
using System.IO;
using ZenveFen.Utilities.Properties;
using ZenveFen.Utilities.SerializationUtils;
using Ac.Gui.Controls;
using Ac.Products;

namespace ZenveFen.Utilities.AppDomainUtils
{
    public class ApplicationData
    {
        /// <summary>
        /// Tells the path builders what to do when the computed file already exists. GetFileName,
        /// GetFileNameInFolder, GetFileNameInToolsFolder and GetFullPath act only on Delete,
        /// DeleteOrAddIndex and AddIndex and return the existing path unchanged for every other
        /// value. GetFileNameInUserLocal acts only on Delete.
        /// </summary>
        public enum FileExistsAction
        {
            None = 0,
            Delete = 1, 
            /// <summary>
            /// Tries to delete the file, and if the delete throws, switches to the first free
            /// indexed name. Example: "a.xml" is locked, so the result is "a1.xml", or "a2.xml" if
            /// "a1.xml" also exists.
            /// </summary>
            DeleteOrAddIndex,
            /// <summary>
            /// Keeps the existing file and returns the first free indexed name, counting up from 1.
            /// </summary>
            AddIndex,
            /// <summary>
            /// The folder helpers create missing folders whatever the action; these names, which the
            /// framing tools pass, keep an existing file as None does.
            /// </summary>
            Create,
            DoNothing,
            CreateDirectoryIfNotExists
        }

        /// <summary>
        /// Maps true to Delete and false to None. With false, an existing file is kept, but missing
        /// folders are still created.
        /// </summary>
        public static string GetFileName(string FileName, bool DeleteIfExist)
        {
            return GetFileName(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }

        /// <summary>
        /// Same true-to-Delete and false-to-None mapping, for the file in the product folder with
        /// no sub-product level.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist)
        {
            return GetFileNameInToolsFolder(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }

        /// <summary>The product's own folder under AppData: the product folder and, in it, the sub-product folder.</summary>
        public static string AppMainDataPath => GetApplicationDataAndToolFolder();

        /// <summary>
        /// Only builds the path and never creates it. Example: product "P" and sub-product "S" give
        /// "&lt;AppData&gt;\P\S".
        /// </summary>
        public static string GetApplicationDataAndToolFolder()
        {                       
            string sBaseMyAppData= Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string p_local = Resources.ApplicationData_ProductC6;
            string s_local = Resources.ApplicationData_SubProductC6;
           
            // A value stored in the AppDomain slot wins over the resource default.
            string p = ConfigAppDomain.GetValue("ApplicationData_ProductC6", p_local);
            string s = ConfigAppDomain.GetValue("ApplicationData_SubProductC6", s_local);
            // The previous value is passed as the default, so the _HACK slot overrides the
            // sub-product name only when it has been set.
            s = ConfigAppDomain.GetValue("ApplicationData_SubProductC6_HACK", s);

            string ss = System.IO.Path.Combine(p, s);

            return System.IO.Path.Combine(sBaseMyAppData, ss);
        }

        /// <summary>
        /// Возвращает имя папки в папке конкретного продукта в отдельной папке(Напр. Excel)
        /// </summary>
        /// <param name="folderName">Название папки</param>
        /// <param name="createIfNotExist">Нужно ли создавать папку если ее нет</param>
        /// <returns></returns>
        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
        {
            string full = GetApplicationDataAndToolFolder();
            full = Path.Combine(full, folderName);
            // With createIfNotExist at its default of true, the folder exists when the method
            // returns.
            if (createIfNotExist && !InputOutputUtilities.DirectoryExists(full))
            {
                InputOutputUtilities.CreateDirectory(full);
            }
            return full;
        }

        /// <summary>
        /// Puts toolName in place of the sub-product level: the result is
        /// "&lt;AppData&gt;\product\toolName". The folder is created only when createIfNotExist is
        /// true.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
        {
            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string p_local = Resources.ApplicationData_ProductC6;
            string p = ConfigAppDomain.GetValue("ApplicationData_ProductC6", p_local);
            string t = toolName;
            string pt = System.IO.Path.Combine(p, t);
            string ptm = System.IO.Path.Combine(sBaseMyAppData, pt);

            if (createIfNotExist)
            {
                if (!InputOutputUtilities.DirectoryExists(ptm))
                {
                    InputOutputUtilities.CreateDirectory(ptm);
                }
            }
            return ptm;
        }

        /// <summary>
        /// Uses neither AppDomain settings nor resources, and creates nothing. It only joins the
        /// two names under roaming AppData.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
        {
            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return System.IO.Path.Combine(sBaseMyAppData, t4rName, toolWithVersionName);
        }

        /// <summary>
        /// Gives "&lt;AppData&gt;\product" with no sub-product level, and creates nothing.
        /// </summary>
        public static string GetApplicationData()
        {
            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string p_local = Resources.ApplicationData_ProductC6;
            string p = ConfigAppDomain.GetValue("ApplicationData_ProductC6", p_local);

            return System.IO.Path.Combine(sBaseMyAppData, p);
        }



        /// <summary>
        /// Resolves FileName under "&lt;AppData&gt;\product\sub-product", creates every missing
        /// folder on the way, and then applies fileExistsAction. The other *Xml, rename and copy
        /// helpers in this class go through this method.
        /// </summary>
        public static string GetFileName(string FileName, FileExistsAction fileExistsAction)
        {
            FileName = StringUtils.PrepareFileName(FileName);

            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string p_local = Resources.ApplicationData_ProductC6;
            string s_local = Resources.ApplicationData_SubProductC6;

            string p = ConfigAppDomain.GetValue("ApplicationData_ProductC6", p_local);
            string s = ConfigAppDomain.GetValue("ApplicationData_SubProductC6", s_local);
            s = ConfigAppDomain.GetValue("ApplicationData_SubProductC6_HACK", s);

            string ps = System.IO.Path.Combine(p, s);

            // FileName may contain a relative subfolder. Example: "Reports\a.xml" gives directory
            // "P\S\Reports" and file "a.xml".
            string psn = System.IO.Path.Combine(ps, FileName);

            string sFile = System.IO.Path.GetFileName(psn);
            ps = System.IO.Path.GetDirectoryName(psn);

            string sPath2FileNameFromAppData = System.IO.Path.Combine(sBaseMyAppData, ps);

            // Walks the path level by level only when the final folder is missing. It starts at
            // AppData and creates each absent segment in order.
            if (!System.IO.Directory.Exists(sPath2FileNameFromAppData))
            {
                // Splits on backslash only, so each level of the relative folder must be separated
                // by '\'.
                string[] masName = ps.Split(new char[] { '\\' });

                string sNext = sBaseMyAppData;

                foreach (string sName in masName)
                {
                    sNext = System.IO.Path.Combine(sNext, sName);

                    if (!System.IO.Directory.Exists(sNext))
                    {
                        System.IO.Directory.CreateDirectory(sNext);
                    }
                }
            }

            string sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, sFile);

            // When the file does not exist, the action is ignored and the path of the future file
            // is returned.
            if (System.IO.File.Exists(sFullPath))
            {

                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullPath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        // File.Delete throws, for example, when the file is open elsewhere. The
                        // catch then looks for an indexed name instead of failing.
                        try
                        {
                            System.IO.File.Delete(sFullPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                // The index goes between the name and the extension, built from
                                // FileName and without its subfolder. Example: "Reports\a.xml"
                                // gives "a1.xml" in the Reports folder.
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                + counter.ToString()
                                                + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, fileName);

                                // The do-while tests the name just built, so the loop stops at the
                                // first free index. Because it starts at 1, the unindexed name is
                                // never retried.
                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                  + counter.ToString()
                                                  + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, fileName);

                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                }
            }

            return sFullPath;
        }

        /// <summary>
        /// Resolves Folder\FileName under the local, non-roaming application-data folder, with no
        /// product or sub-product level. Missing folders are created level by level. Only Delete
        /// changes anything when the file exists.
        /// </summary>
        public static string GetFileNameInUserLocal(string Folder, string FileName, FileExistsAction fileExistsAction)
        {

            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string sPath2FileNameFromAppData = System.IO.Path.Combine(sBaseMyAppData, Folder);

            if (!System.IO.Directory.Exists(sPath2FileNameFromAppData))
            {
                string[] masName = Folder.Split(new char[] { '\\' });

                string sNext = sBaseMyAppData;

                for (int i = 0; i <= masName.Length - 1; i++)
                {
                    // Levels are joined by string concatenation with '\'. Each intermediate path
                    // is checked and created before the next level is added.
                    sNext = sNext + @"\" + masName[i];

                    if (!System.IO.Directory.Exists(sNext))
                    {
                        System.IO.Directory.CreateDirectory(sNext);
                    }
                }
            }

            string sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, FileName);

            if (System.IO.File.Exists(sFullPath) && fileExistsAction == FileExistsAction.Delete)
            {
                InputOutputUtilities.DeleteFile(sFullPath);
            }
            return sFullPath;
        }

        /// <summary>
        /// Folder is used as given, and FileName is appended with a literal backslash. Folders are
        /// created only when Folder itself is missing. In that case the levels come from the
        /// directory part of FileName.
        /// </summary>
        public static string GetFileNameInFolder(string FileName,string Folder,FileExistsAction fileExistsAction)
        {
            string sPath2FileNameFromAppData = Folder;
            if (!System.IO.Directory.Exists(sPath2FileNameFromAppData))
            {
                // When FileName has no directory part, this yields one empty segment. That segment
                // makes Folder + "\" the only path created. Example: "C:\X" missing and "a.xml"
                // gives CreateDirectory("C:\X\").
                string[] masName = System.IO.Path.GetDirectoryName(FileName).Split(new char[] { '\\' });

                string sNext = Folder;
                
                for (int i = 0;i <= masName.Length - 1;i++)
                {
                    sNext = sNext + @"\" + masName[i];
                    
                    if (!System.IO.Directory.Exists(sNext))
                    {
                        System.IO.Directory.CreateDirectory(sNext);
                    }
                }
            }
            
            string sFullPath = sPath2FileNameFromAppData + @"\" + FileName;
            
            if (System.IO.File.Exists(sFullPath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullPath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            System.IO.File.Delete(sFullPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                  + counter.ToString()
                                                  + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, fileName);

                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                  + counter.ToString()
                                                  + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, fileName);

                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                }
            }
            return sFullPath;
        }

        /// <summary>
        /// Returns only the product folder name: the AppDomain value if set, otherwise the resource
        /// default.
        /// </summary>
        public static string GetToolNameFolderName()
        {
            string p_local = Resources.ApplicationData_ProductC6;
            return ConfigAppDomain.GetValue("ApplicationData_ProductC6", p_local);
            
        }

        /// <summary>
        /// Returns Folder\FolderName. If that folder is missing, it creates each
        /// backslash-separated level of FolderName under Folder in turn.
        /// </summary>
        public static string GetFolderNameInFolder(string FolderName, string Folder, FileExistsAction fileExistsAction = FileExistsAction.None)
        {
            string sPath2FileNameFromAppData = System.IO.Path.Combine(Folder, FolderName);
            if (!System.IO.Directory.Exists(sPath2FileNameFromAppData))
            {
                string[] masName = FolderName.Split(new char[] { '\\' });

                string sNext = Folder;
                
                for (int i = 0;i <= masName.Length - 1;i++)
                {
                    sNext = sNext + @"\" + masName[i];
                    
                    if (!System.IO.Directory.Exists(sNext))
                    {
                        System.IO.Directory.CreateDirectory(sNext);
                    }
                }
            }

            return sPath2FileNameFromAppData;
        }
        
        /// <summary>
        /// Resolves FileName directly under "&lt;AppData&gt;\product", skipping the sub-product
        /// level and the _HACK override. The product name may contain backslashes, and each of its
        /// levels is created if missing.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName,FileExistsAction fileExistsAction)
        {
            // User profile folder
            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string p_local = Resources.ApplicationData_ProductC6;
            string p = ConfigAppDomain.GetValue("ApplicationData_ProductC6", p_local);

            string sPath2FileNameFromAppData = System.IO.Path.Combine(sBaseMyAppData, p);

            if (!System.IO.Directory.Exists(sPath2FileNameFromAppData))
            {
                string[] masName = p.Split(new char[] { '\\' });

                string sNext = sBaseMyAppData;

                for (int i = 0; i <= masName.Length - 1; i++)
                {
                    sNext = sNext + @"\" + masName[i];

                    if (!System.IO.Directory.Exists(sNext))
                    {
                        System.IO.Directory.CreateDirectory(sNext);
                    }
                }
            }

            // Same switch as GetFileName. Indexed names are built from FileName and combined with
            // the product folder.
            string sFullPath = sPath2FileNameFromAppData + @"\" + FileName;
            if (System.IO.File.Exists(sFullPath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullPath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            System.IO.File.Delete(sFullPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
+ counter.ToString()
                    + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, fileName);

                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                + counter.ToString()
                                                + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(sPath2FileNameFromAppData, fileName);

                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                }
            }
            return sFullPath;
        }

        /// <summary>
        /// Resolving with true deletes any existing file before Serializer writes, and it creates
        /// the product and sub-product folders first.
        /// </summary>
        public static void SerializeXml(System.Object oSerializationObject, string sFileName)
        {
            string sFullPath = GetFileName(sFileName, true);

            Serializer.SerializeXml(oSerializationObject, sFullPath);
        }

        /// <summary>
        /// Takes explicit product and sub-product folder names instead of the AppDomain settings.
        /// It creates the missing levels and then overwrites through GetFullPath with Delete.
        /// </summary>
        public static void SerializeXml(System.Object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
        {
            string productFolderNEW = System.IO.Path.Combine(productFolder, subProductFolder);

            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sPath2FileNameFromAppData = System.IO.Path.Combine(sBaseMyAppData, productFolderNEW);

            if (!System.IO.Directory.Exists(sPath2FileNameFromAppData))
            {
                string[] masName = productFolderNEW.Split(new char[] { '\\' });

                string sNext = sBaseMyAppData;

                foreach (string sName in masName)
                {
                    sNext = sNext + @"\" + sName;

                    if (!System.IO.Directory.Exists(sNext))
                    {
                        System.IO.Directory.CreateDirectory(sNext);
                    }
                }
            }
            string sFullPath = GetFullPath(sPath2FileNameFromAppData, sFileName, FileExistsAction.Delete);
          
            Serializer.SerializeXml(oSerializationObject, sFullPath);
        }

        /// <summary>
        /// Resolving with true already deletes an existing file and creates missing folders. The
        /// returned path is then passed to InputOutputUtilities.DeleteFile.
        /// </summary>
        public static void DeleteFile(string sFileName)
        {
            InputOutputUtilities.DeleteFile(GetFileName(sFileName,true));
        }
           
        /// <summary>
        /// Resolves with None, so missing folders are created and the file is not touched. Returns
        /// null when the file is absent. Exceptions from Serializer are not caught here.
        /// </summary>
        public static System.Object DeserializeXml(Type oSerializationClass, string sFileName)
        {           
            string sFullPath = GetFileName(sFileName, false);
            if (System.IO.File.Exists(sFullPath)) 
                return  Serializer.DeserializeXml(oSerializationClass, sFullPath, false, false);

            return null;
        }

        /// <summary>
        /// Builds the path from the explicit folder names without creating anything. Returns null
        /// when the file is absent.
        /// </summary>
        public static System.Object DeserializeXml(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
        {
            string productFolderNEW = System.IO.Path.Combine(productFolder, subProductFolder);

            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sPath2FileNameFromAppData = System.IO.Path.Combine(sBaseMyAppData, productFolderNEW);

            string sFullPath = GetFullPath(sPath2FileNameFromAppData, sFileName, FileExistsAction.None);
            if (System.IO.File.Exists(sFullPath))
                return Serializer.DeserializeXml(oSerializationClass, sFullPath, false, false);

            return null;
        }

        /// <summary>
        /// Only computes the path for explicit folder names. GetFullPath with None neither creates
        /// nor deletes anything.
        /// </summary>
        public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
        {
            string productFolderNEW = System.IO.Path.Combine(productFolder, subProductFolder);

            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string sPath2FileNameFromAppData = System.IO.Path.Combine(sBaseMyAppData, productFolderNEW);

            return GetFullPath(sPath2FileNameFromAppData, sFileName, FileExistsAction.None);
        }

        /// <summary>
        /// Joins folder and FileName with a backslash and applies the same exists-actions as
        /// GetFileName. It never creates folders, so folder must already exist for a later write to
        /// succeed.
        /// </summary>
        public static  string GetFullPath(string folder, string FileName, FileExistsAction fileExistsAction)
        {
           
            string sFullPath = folder + @"\" + FileName;
            if (System.IO.File.Exists(sFullPath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sFullPath);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            System.IO.File.Delete(sFullPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                    + counter.ToString()
                                                    + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(folder, fileName);
                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int counter = 1;
                            do
                            {
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(FileName)
                                                    + counter.ToString()
                                                    + System.IO.Path.GetExtension(FileName);

                                sFullPath = System.IO.Path.Combine(folder, fileName);
                                ++counter;
                            } while (System.IO.File.Exists(sFullPath));
                        }
                        break;
                }
            }
            return sFullPath;
        }

        /// <summary>
        /// Uses the resource product and sub-product names directly, not the AppDomain overrides.
        /// It tests by creating, writing and deleting a probe file. Any exception gives false.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder()
        {            
            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string p = System.IO.Path.Combine(Resources.ApplicationData_ProductC6, Resources.ApplicationData_SubProductC6);
            string sPath = System.IO.Path.Combine(sBaseMyAppData, p);
            // If the product folder does not exist yet, the probe is written in the AppData root
            // instead.
            if (System.IO.Directory.Exists(sPath))
            {
                string sFullPath = sPath + @"\test_Permissions.txt";

                try
                {
                    using (System.IO.FileStream fstream = new System.IO.FileStream(sFullPath, System.IO.FileMode.Create))
                    using (System.IO.TextWriter writer = new System.IO.StreamWriter(fstream))
                        writer.WriteLine("some text");

                    System.IO.File.Delete(sFullPath);
                }
                catch (System.UnauthorizedAccessException)
                {
                   return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                string sFullPath = sBaseMyAppData + @"\test_Permissions.txt";

                try
                {
                    using (System.IO.FileStream fstream = new System.IO.FileStream(sFullPath, System.IO.FileMode.Create))
                    using (System.IO.TextWriter writer = new System.IO.StreamWriter(fstream))
                        writer.WriteLine("sometext");

                    System.IO.File.Delete(sFullPath);
                }
                catch (System.UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true without testing when folder does not exist, so true here does not prove
        /// that the folder is writable.
        /// </summary>
        public static  bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {                        
            string sFullPath = folder + @"\test_Permissions.txt";

            if (System.IO.Directory.Exists(folder))
            {
                try
                {
                    using (System.IO.FileStream fstream = new System.IO.FileStream(sFullPath, System.IO.FileMode.Create))
                    using (System.IO.TextWriter writer = new System.IO.StreamWriter(fstream))
                        writer.WriteLine("some text");

                    System.IO.File.Delete(sFullPath);
                }
                catch (System.UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same as the two-argument overload, but any exception, from resolving the path or from
        /// reading, is swallowed and gives null.
        /// </summary>
        public static System.Object DeserializeXml(Type oSerializationClass, string sFileName,bool catchExceptions)
        {
            try
            {               
                string sFullPath = GetFileName(sFileName, false);                
                if (System.IO.File.Exists(sFullPath)) 
                    return Serializer.DeserializeXml(oSerializationClass, sFullPath, false, false);

                return null;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads the given path with no resolution or folder creation. The flag is passed on as the
        /// last Serializer argument, and null is returned when the file is absent.
        /// </summary>
        public static System.Object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck = false)
        {
            if (System.IO.File.Exists(fullPath))
                return  Serializer.DeserializeXml(oSerializationClass, fullPath, false, useCanDeserializeToCheck);

            return null;
        }
        
        /// <summary>
        /// Resolves with None: missing folders are created and an existing file is kept.
        /// </summary>
        public static string GetFilePath(string sFileName)
        {
            return GetFileName(sFileName, false);
        }

        /// <summary>
        /// Both names are resolved under the product and sub-product folders. The new name is
        /// resolved with true, so an existing target is deleted before File.Copy, which throws on
        /// an existing destination. Every failure is swallowed. If the copy fails, the old file
        /// stays; if only the final delete fails, both files remain.
        /// </summary>
        public static void RenameFile(string pathOld, string pathNew)
        {
            try
            {
                string oldFileName = GetFileName(pathOld, false);
                string newFileName = GetFileName(pathNew, true);
                System.IO.File.Copy(oldFileName, newFileName);
                System.IO.File.Delete(oldFileName);
            }
            catch (Exception)
            {
 
            }           
        }

        /// <summary>
        /// Writes straight to fullPath, with no folder creation or existing-file handling in this
        /// method.
        /// </summary>
        public static void SerializeXmlWithPath(System.Object oSerializationObject, string fullPath)
        {                      
            Serializer.SerializeXml(oSerializationObject, fullPath);
        }

        /// <summary>
        /// Only computes "&lt;AppData&gt;\product\sub-product" from the given names and creates
        /// nothing.
        /// </summary>
        public static string GetFolderPath(string productFolder, string subProductFolder)
        {
            string productFolderNEW = System.IO.Path.Combine( productFolder, subProductFolder);

            string sBaseMyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            return System.IO.Path.Combine(sBaseMyAppData, productFolderNEW);
        }

        /// <summary>
        /// File.Delete does not throw for a missing file, and other failures such as a locked file
        /// are swallowed.
        /// </summary>
        public static void DeleteFileByFullPath(string fullPath)
        {
            try
            {
                System.IO.File.Delete(fullPath);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// The destination is resolved with true under the product and sub-product folders, so an
        /// existing file there is replaced. Returns the destination path on success and an empty
        /// string on any failure.
        /// </summary>
        public static  string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
        {
            string fileName = GetFileName(destinationFileName, true);
            try
            {
                System.IO.File.Copy(sourceFullFileName, fileName);
                return fileName;
            }
            catch
            {
                
            }
            return string.Empty;
        }
        
        /// <summary>
        /// First removes any entry named displayName, "T4B "+displayName or "T4R "+displayName. It
        /// then stores libraryPath under "T4B "+displayName and writes the table back through
        /// SetLibraryPaths. Example: "Families" becomes the key "T4B Families".
        /// </summary>
        public static void SetLibraryPaths(Autodesk.Revit.UI.UIControlledApplication application, string displayName, string libraryPath)
        {
            RemoveFromLibraryPath(application, displayName);
            System.Collections.Generic.IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();
            displayName = @"T4B " + displayName;
            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in libraryPaths)
            {
                if (pair.Key.Equals(displayName))
                {
                    if (!pair.Value.Equals(libraryPath))
                    {
                        // Removes the key/value pair and adds the new value. The method returns
                        // right after, so the enumeration over the changed dictionary is not
                        // continued.
                        libraryPaths.Remove(pair);
                        libraryPaths.Add(displayName, libraryPath);
                        application.ControlledApplication.SetLibraryPaths(libraryPaths);
                    }                    
                    return;
                }
            }
            // Reached when no "T4B " key matched, which is the usual case after the removal at the
            // start.
            libraryPaths.Add(displayName, libraryPath);
            application.ControlledApplication.SetLibraryPaths(libraryPaths);            
        }

        public static void RemoveLibraryPath(Autodesk.Revit.UI.UIControlledApplication application, string displayName, string libraryPath)
        {

        }

        /// <summary>
        /// Removes the plain, "T4B " and "T4R " forms of displayName. The table is written back
        /// only if at least one key was removed. Any exception, including from the host API, is
        /// swallowed.
        /// </summary>
        public static void RemoveFromLibraryPath(Autodesk.Revit.UI.UIControlledApplication application, string displayName)
        {
            try
            {
                System.Collections.Generic.IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();

                string t4b = @"T4B " + displayName;

                bool nedSave = false;
                if (libraryPaths.ContainsKey(displayName))
                {
                    libraryPaths.Remove(displayName);
                    nedSave = true;
                }
                if (libraryPaths.ContainsKey(t4b))
                {
                    libraryPaths.Remove(t4b);
                    nedSave = true;
                }

                t4b = @"T4R " + displayName;
                if (libraryPaths.ContainsKey(t4b))
                {
                    libraryPaths.Remove(t4b);
                    nedSave = true;
                }

                if (nedSave)
                {
                    application.ControlledApplication.SetLibraryPaths(libraryPaths);
                }
            }
            catch
            {

            }
        }

    }
}
