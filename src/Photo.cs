using Android.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace BelroDex
{
    /// <summary>
    /// Object that stores properties of a photo taken in program. Used as interchange object for editing and other operations.
    /// </summary>
    public class Photo : Java.Lang.Object
    {
        /// <summary>
        /// The numeric values are written into the stored string by ToString and read back by
        /// FromString, so existing values must not be renumbered.
        /// </summary>
        public enum Categories : int
        {
            None = 0,
            DiseaseImage = 1,
            SymptomImage = 2,
            PostMortemImage = 3,
            BiosecurityImage = 4,
            ConsultationPhotos = 11,
        }

        public int Index { get; private set; }
        public Categories Category { get; private set; }
        /// <summary>
        /// Categories without a name, including None, give an empty string.
        /// </summary>
        public string CategoryName
        {
            get
            {
                switch (Category)
                {
                    case Categories.DiseaseImage:
                        {
                            return "Disease";
                        }
                    case Categories.SymptomImage:
                        {
                            return "Symptom";
                        }
                    case Categories.PostMortemImage:
                        {
                            return "Postmortem";
                        }
                    case Categories.BiosecurityImage:
                        {
                            return "Biosecurity";
                        }
                    case Categories.ConsultationPhotos:
                        {
                            return "Consultation";
                        }
                    default: { return ""; }
                }
            }
        }
        public string Key { get; private set; } = "";
        public string Caption { get; private set; } = "";
        public string Reference { get; private set; } = "";
        public string Cache { get; private set; } = "";
        public string Path { get; private set; } = "";
        public string ID { get; private set; } = "";

        /// <summary>
        /// Create an instance of a photo object from its stored string
        /// </summary>
        /// <param name="Data"></param>
        public Photo(string Data)
        {
            // Data needs at least 8 '|'-separated fields in ToString's order.
            FromString(Data);
        }

        /// <summary>
        /// Create an instance of a photo object to for transit
        /// </summary>
        /// <param name="Categeory"></param>
        /// <param name="Index"></param>
        /// <param name="Key"></param>
        /// <param name="Cache"></param>
        /// <param name="Path"></param>
        /// <param name="Caption"></param>
        /// <param name="Reference"></param>
        /// <param name="ID"></param>
        public Photo(Categories Categeory = Categories.None, int Index = 0, string Key = "", string Cache = "", string Path = "", string Caption = "", string Reference = "", string ID = "")
        {
            this.Category = Categeory;
            this.Index = Index;
            this.Key = Key;
            this.Cache = Cache;
            this.Path = Path;
            this.Caption = Caption;
            this.Reference = Reference;
            this.ID = ID;
        }

        /// <summary>
        /// Create an original photo file and a cache, in the specified category, with all the properties 
        /// </summary>
        /// <param name="FolderPath"></param>
        /// <param name="Categeory"></param>
        /// <param name="Key"></param>
        /// <param name="Cache"></param>
        /// <param name="Caption"></param>
        /// <param name="ID"></param>
        /// <param name="Index"></param>
        /// <param name="Reference"></param>
        /// <param name="CreateImage"></param>
        public Photo(string FolderPath, Categories Categeory, string Key, string Cache, string Caption, string ID, int Index = 0, string Reference = "", bool CreateImage = true)
        {
            this.Category = Categeory;
            this.Index = Index;
            this.Key = Key;
            this.ID = ID;
            this.Reference = Reference;
            this.Cache = Cache;
            this.Caption = Caption;
            // Path is still empty here, so Create always writes a new file from Cache.
            if (CreateImage) { Create(FolderPath); }
        }

        public void SetCaption(string NewCaption)
        {
            Caption = NewCaption;
        }

        public void SetReference(string NewReference)
        {
            Reference = NewReference;
        }

        /// <summary>
        /// Check if the file exists at path
        /// </summary>
        /// <returns></returns>
        public bool Exists()
        {
            return File.Exists(Path);
        }

        /// <summary>
        /// Create an image file in the folder from the cache if there is no file yet. Returns the path of the file.
        /// </summary>
        /// <param name="FolderPath"></param>
        /// <returns></returns>
        public string Create(string FolderPath)
        {
            // A new file with a random 20-character name is written only when Path is unset or its
            // file is gone.
            if (string.IsNullOrEmpty(Path) || !Exists())
            {
                Path = Utility.CreateFile(FolderPath, Utility.CreateRandomKey(20), "jpg");
                MakeImageFile(Cache, Path);
                if (Exists() && Category != Categories.ConsultationPhotos) //delete the cache to allow for replacement during editing eg signatures
                { Cache = ""; }
            }
            return Path;
        }

        public void Delete()
        {
            if (File.Exists(Path)) { File.Delete(Path); }
        }

        public bool Compress(int TargetSizeInKB = 100, bool SaveCache = true)
        {
            Point dim = new Point();
            float s = 0;
            return Compress(TargetSizeInKB, SaveCache, out dim, out s);
        }

        /// <summary>
        /// Make the image smaller in file size. No other changes there. 
        /// </summary>
        /// <param name="TargetSizeInKB"></param>
        /// <param name="SaveCache"></param>
        /// <param name="FinalDimesions"></param>
        /// <param name="FinalSizeInBytes"></param>
        public bool Compress(int TargetSizeInKB, bool SaveCache, out Point FinalDimesions, out float FinalSizeInBytes)
        {
            bool done = false;
            // A percentage of the original size: 100, 50, 25, 12.5 and so on. After 10 halvings it
            // reaches about 0.098, which ends the loop even if the target was not met.
            float scale = 100; //maximum 100% compression (resizing)
            float maxSizeInBytes = TargetSizeInKB * 1024f; //file size not more than so many KB
            string testedCache = "";
            string path = "";
            List<string> tempFiles = new List<string>();
            Bitmap testedBitmap = null;
            FinalDimesions = new Point();
            FinalSizeInBytes = 0;
            try
            {
                path = Java.IO.File.CreateTempFile("TMP", Utility.CreateRandomKey(10)).Path; //a temporary file
                tempFiles.Add(path);
                // Without a cache, the first test re-encodes the file at Path at full size. With a
                // cache, the cache itself is measured.
                if (string.IsNullOrEmpty(Cache))
                {
                    testedBitmap = BitmapFactory.DecodeFile(Path);
                    testedCache = MakeImageCache(testedBitmap, path, false);
                }
                else
                {
                    MakeImageFile(Cache, path);
                    testedBitmap = BitmapFactory.DecodeFile(path);
                    testedCache = Cache;
                }

                FinalDimesions = new Point(testedBitmap.Width, testedBitmap.Height);
                // Measured as the decompressed image bytes, not the length of the Base64 text. A
                // 100 KB target is 102400 bytes.
                FinalSizeInBytes = ImageCacheSizeInBytes(testedCache);
                if (FinalSizeInBytes <= maxSizeInBytes)
                {

                    if (SaveCache) { Cache = testedCache; }
                }
                else
                {
                    while (!done) //size is larger than max
                    {
                        scale /= 2f; //halve the size on each attempt
                        path = Java.IO.File.CreateTempFile("TMP", Utility.CreateRandomKey(10)).Path; //a temporary file
                        tempFiles.Add(path);
                        // Each attempt resizes the original bitmap, not the previous attempt's
                        // result.
                        testedCache = MakeImageCache(testedBitmap, path, true, scale);
                        // Estimated, not measured: 4000x3000 at 12.5% gives 500x375.
                        FinalDimesions = EstimateDimensions(testedBitmap.Width, testedBitmap.Height, true, scale);
                        FinalSizeInBytes = ImageCacheSizeInBytes(testedCache);
                        if (FinalSizeInBytes < maxSizeInBytes || scale <= 0.1) { done = true; }
                    }
                    if (SaveCache) { Cache = testedCache; }
                }
                // Temporary files are deleted and the bitmap disposed on both the success and the
                // failure path.
                Utility.DeleteFiles(tempFiles);
                testedBitmap.Dispose();
                testedBitmap = null;
                // Also true when the loop stopped at the smallest scale while still above the
                // target.
                return true;
            }
            catch { Utility.DeleteFiles(tempFiles); testedBitmap?.Dispose(); return false; }
        }

        public string ToString()
        {
            // Fields are joined with '|', so a field containing '|' shifts every later field when
            // read back by FromString.
            return Index.ToString() + "|" + ((int)Category).ToString() + "|" + Key + "|" + Cache + "|" + Path + "|" + Caption + "|" + Reference + "|" + ID;
        }

        public void FromString(string Data)
        {
            // Extra fields are ignored. Fewer than 8 throws IndexOutOfRangeException, and
            // non-numeric first fields throw FormatException.
            string[] all = Data.Split(char.Parse("|"));
            Index = int.Parse(all[0]);
            Category = (Categories)int.Parse(all[1]);
            Key = all[2];
            Cache = all[3];
            Path = all[4];
            Caption = all[5];
            Reference = all[6];
            ID = all[7];
        }

        /// <summary>
        /// Creates an file based on the image cache. Returns empty if failed.
        /// </summary>
        /// <param name="ImageCache"></param>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static string MakeImageFile(string ImageCache, string Path)
        {
            try
            {
                ByteArrayToFile(ImageCacheToByteArray(ImageCache), Path);
            }
            catch { Path = ""; }
            return Path;
        }

        /// <summary>
        /// creates a cache of the image
        /// </summary>
        /// <param name="FromImage"></param>
        /// <param name="OutputImagePath"></param>
        /// <param name="ResizeImage"></param>
        /// <param name="ResizePercent"></param>
        /// <returns></returns> 
        public static string MakeImageCache(Bitmap FromImage, string OutputImagePath = "", bool ResizeImage = true, float ResizePercent = 50f)
        {
            try
            {
                Utility.SaveImageToFile(FromImage, OutputImagePath, ResizeImage, ResizePercent);
                // A cache is the saved file's bytes, gzip-compressed and then Base64-encoded.
                return ImageCacheFromByteArray(ByteArrayFromFile(OutputImagePath));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Estimates the image size in KB
        /// </summary>
        /// <param name="ImageCache"></param>
        /// <returns></returns>
        public static float ImageCacheSizeInBytes(string ImageCache)
        {
            return DecompressByteArray(TextToByteArray(ImageCache)).Length;
        }

        /// <summary>
        /// Estimated dimensions of a resized image
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="Resize"></param>
        /// <param name="ResizePercent"></param>
        /// <returns></returns>
        public static Point EstimateDimensions(int Width, int Height, bool Resize = true, float ResizePercent = 25f)
        {
            // The cast truncates: a width of 4001 at 25% gives 1000.
            int width = Resize ? (int)(ResizePercent / 100f * Width) : Width;
            int height = Resize ? (int)(ResizePercent / 100f * Height) : Height;

            return new Point(width, height);
        }

        //Main conversions -------------------------------------------------------
        private static byte[] ImageCacheToByteArray(string ImageCache)
        {
            return DecompressByteArray(TextToByteArray(ImageCache));
        }

        private static string ImageCacheFromByteArray(byte[] ImageBytes)
        {
            return TextFromByteArray(CompressByteArray(ImageBytes));
        }
        //Lower level conversions -----------------------------------------------------
        private static void ByteArrayToFile(byte[] Bytes, string FilePath)
        {
            // OpenOrCreate does not truncate, so writing to an existing longer file keeps its
            // trailing bytes.
            using (FileStream fs = new FileStream(FilePath, FileMode.OpenOrCreate))
            {
                fs.Write(Bytes, 0, Bytes.Length);
            }
        }

        private static byte[] ByteArrayFromFile(string FilePath)
        {
            return File.ReadAllBytes(FilePath);
        }

        private static byte[] TextToByteArray(string TextIn)
        {
            return Convert.FromBase64String(TextIn);
        }

        private static string TextFromByteArray(byte[] BytesIn)
        {
            return Convert.ToBase64String(BytesIn);
        }

        //Even low level
        private static byte[] CompressByteArray(byte[] Buffer)
        {
            byte[] writeData = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Compress))
                {
                    zipStream.Write(Buffer, 0, Buffer.Length);
                    // Closing flushes the gzip trailer into memoryStream. ToArray still works
                    // after the MemoryStream is closed.
                    zipStream.Close();
                }
                writeData = memoryStream.ToArray();
            }
            return writeData;
        }

        /// <summary>
        /// Decompresses a byte array using gzip.
        /// </summary>
        /// <param name="gzBuffer"></param>
        /// <returns></returns>
        private static byte[] DecompressByteArray(byte[] gzBuffer)
        {
            MemoryStream ms = new MemoryStream(gzBuffer);
            GZipStream zip = new GZipStream(ms, CompressionMode.Decompress);

            byte[] buffer = new byte[4];
            // The last 4 bytes of a gzip stream hold the uncompressed length modulo 2^32,
            // little-endian. For example, 102400 is stored as 00 90 01 00. This gives the true
            // size only for a single-member stream under 4 GB.
            ms.Position = ms.Length - 4;
            ms.Read(buffer, 0, 4);
            int count = BitConverter.ToInt32(buffer, 0);
            ms.Position = 0;

            byte[] output = new byte[count];
            int read = 0, got;
            // Stops early if the stream ends first; any bytes not read stay zero.
            while (read < count && (got = zip.Read(output, read, count - read)) > 0) { read += got; }

            zip.Dispose();
            ms.Dispose();

            return output;
        }
    }
}
