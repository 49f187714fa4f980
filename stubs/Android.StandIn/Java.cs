// Stand-in for the Java.Lang and Java.IO bindings of the Android platform (Mono.Android).
// Files and streams hand on to System.IO, which does that work here.
using System;
using System.IO;
using System.Linq;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public class Object : IDisposable
    {
        private readonly object value;

        public Object()
        {
        }

        private protected Object(object value)
        {
            this.value = value;
        }

        public static implicit operator Object(int value) => new Object(value);

        public override string ToString() => value?.ToString() ?? base.ToString();

        /// <summary>
        /// Does nothing here; Mono.Android's Dispose releases the handle to the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(value)
        {
        }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : Exception
    {
    }

    public class File
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public string Path { get; }
        public bool IsFile => System.IO.File.Exists(Path);
        /// <summary>
        /// GetFullPath leaves symbolic links in place, which Java's getCanonicalPath resolves.
        /// </summary>
        public string CanonicalPath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        public bool Mkdir()
        {
            if (Exists())
                return false;
            // Creates missing parent folders too, unlike Java's mkdir, which returns false when
            // the parent is absent.
            Directory.CreateDirectory(Path);
            return true;
        }

        public File[] ListFiles()
        {
            if (!Directory.Exists(Path))
                return null;
            return Directory.GetFileSystemEntries(Path).Select(entry => new File(entry)).ToArray();
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(Path))
                System.IO.File.Delete(Path);
            else if (Directory.Exists(Path) && !Directory.EnumerateFileSystemEntries(Path).Any())
                Directory.Delete(Path);
            else
                return false;
            return true;
        }

        public override string ToString() => Path;
    }

    public class BufferedInputStream
    {
        private readonly Stream stream;

        public BufferedInputStream(Stream stream)
        {
            this.stream = stream;
        }

        // Java streams report the end with -1 where .NET streams return 0.
        public int Read() => stream.ReadByte();

        public int Read(byte[] buffer) => Read(buffer, 0, buffer.Length);

        public int Read(byte[] buffer, int offset, int length)
        {
            int count = stream.Read(buffer, offset, length);
            return count == 0 && length > 0 ? -1 : count;
        }

        public void Close() => stream.Dispose();
    }

    public class BufferedOutputStream
    {
        private readonly Stream stream;

        public BufferedOutputStream(Stream stream)
        {
            this.stream = stream;
        }

        public void Write(byte[] buffer, int offset, int length) => stream.Write(buffer, offset, length);

        public void Flush() => stream.Flush();

        public void Close() => stream.Dispose();
    }
}
