/*
 * Lists the files with a given extension in a directory, and identifies each file by its name
 * without that extension. The directory is resolved from the provider on every call, and a
 * directory that does not exist yields no files rather than an error. Get(id) appends the
 * extension to the id and looks up that exact file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class FileRepository : IGetRepositoryWithMaybe<string>
    {
        private IProvider<string> _directoryProvider;

        private string _extension;

        /// <summary>
        /// Wraps a fixed directory in a provider so both constructors share one path.
        /// </summary>
        public FileRepository(string directory, string extension) : this(new QuickProvider<string>(directory), extension)
        {
        }

        public FileRepository(IProvider<string> directoryProvider, string extension)
        {
            if(extension == null)
                throw new ArgumentNullException(nameof(extension));
            if(directoryProvider == null)
                throw new ArgumentNullException(nameof(directoryProvider));

            _directoryProvider = directoryProvider;
            _extension = extension;
        }

        public List<string> Get()
        {
            // With extension ".json", a file named beam.json is returned as beam.
            return GetFiles().Select(f => Path.GetFileNameWithoutExtension(f.FullName)).ToList();
        }

        public Maybe<string> Get(string id)
        {
            // GetFile returns null when no matching file exists, and that null is still wrapped
            // with Some.
            return Maybe<string>.Some(GetFile(id + _extension));
        }

        public IEnumerable<FileInfo> GetFiles()
        {
            var dirInfo = new DirectoryInfo(_directoryProvider.Provide());
            // The search pattern is the extension with a leading wildcard, for example *.json.
            return !dirInfo.Exists ? Enumerable.Empty<FileInfo>() : dirInfo.EnumerateFiles($"*{_extension}");
        }

        public string GetFile(string fileName)
        {
            // Compares names with case-sensitive string equality and returns the requested name
            // rather than the file's own.
            return GetFiles().FirstOrDefault(f => f.Name == fileName) == null ? null : fileName;
        }
    }
}
