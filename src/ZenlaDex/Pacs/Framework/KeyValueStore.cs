/*
 * Stores each key as a text file under a base directory: a single key is a file in the base
 * directory itself, and a key pair is file key2 inside subdirectory key1. Writers create the
 * directories they need; readers return null for a missing key; removal deletes the file if its
 * directory exists. A name used as key1 of a pair becomes a directory, so it can no longer be read
 * or written as a single key.
 */
#region

using System;
using System.IO;

#endregion

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// A basic abstraction for key-value store, whereby the all keys are separated into
    /// two levels, key1 and key2.
    /// </summary>
    public class KeyValueStore
    {
        readonly string basePath;

        public KeyValueStore(string basePath)
        {
            this.basePath = basePath;
        }

        public StreamWriter CreateWriter(string key)
        {
            Directory.CreateDirectory(basePath);

            var filePath = Path.Combine(basePath, key);

            return CreateFileWriter(filePath);
        }

        /// <summary>
        /// Example: ("a", "b") writes basePath/a/b; afterwards CreateWriter("a") or
        /// CreateReader("a") throws KeyIsAParentKeyException for basePath/a.
        /// </summary>
        public StreamWriter CreateWriter(string key1, string key2)
        {
            var filePath1 = Path.Combine(basePath, key1);

            Directory.CreateDirectory(filePath1);
            var filePath2 = Path.Combine(filePath1, key2);

            return CreateFileWriter(filePath2);
        }

        public StreamReader CreateReader(string key)
        {
            var subDir = basePath;
            return ReadFile(subDir, key);
        }

        public StreamReader CreateReader(string key1, string key2)
        {
            var filePath1 = Path.Combine(basePath, key1);
            return ReadFile(filePath1, key2);
        }

        public void Remove(string key)
        {
            var subDir = basePath;
            RemoveFromDirectory(subDir, key);
        }

        public void Remove(string key1, string key2)
        {
            var filePath1 = Path.Combine(basePath, key1);
            RemoveFromDirectory(filePath1, key2);
        }

        static void RemoveFromDirectory(string directory, string key)
        {
            // The check keeps File.Delete from throwing on a missing directory; a missing file in
            // an existing directory is no error.
            if(Directory.Exists(directory))
            {
                var filePath = Path.Combine(directory, key);
                File.Delete(filePath);
            }
        }

        static StreamReader ReadFile(string directory, string fileName)
        {
            var filePath = Path.Combine(directory, fileName);

            if (File.Exists(filePath))
            {
                return File.OpenText(filePath);
            }
            
            if (Directory.Exists(filePath))
            {
                throw new KeyIsAParentKeyException(filePath);
            }

            return null;
        }

        static StreamWriter CreateFileWriter(string filePath)
        {
            if(Directory.Exists(filePath))
            {
                throw new KeyIsAParentKeyException(filePath);
            }

            // CreateText replaces any existing content of the file; the caller owns the returned
            // writer and must dispose it.
            return File.CreateText(filePath);
        }

        public class KeyIsAParentKeyException : Exception
        {
            public string Key { get; private set; }

            public KeyIsAParentKeyException(string key)
            {
                // Key holds the full file path, not the key as passed in.
                Key = key;
            }

            public override string Message
            {
                get { return String.Format("Key [{0}] is already a parent key.", Key); }
            }
        }
    }
}
