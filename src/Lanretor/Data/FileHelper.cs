/*
 * Reads and writes files under Unity's persistent-data or temporary-cache folder, each addressed
 * by a directory type, a sub-directory and a file name. Every public method trims slashes from
 * those parts and joins them with "/". Textures are cached as PNG or JPG and can be loaded back
 * with an optional age limit; arbitrary serializable objects are stored with BinaryFormatter.
 * Saves and texture loads create the sub-directory first, while binary loads, deletes and
 * existence checks leave the folder untouched.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Lanretor.Data
{
	public static class FileHelper
	{
		/// <summary>
		/// Strips every leading '/', so "//icons" becomes "icons"; a null argument throws
		/// NullReferenceException at StartsWith.
		/// </summary>
		private static string TrimLeadingSlashes(string text)
		{
			while (text.StartsWith("/")) {
				text = text.Substring(1); //Remove leading '/'
			}

			return text;
		}

		private static string TrimTrailingSlashes(string text)
		{
			while (text.EndsWith("/")) {
				text = text.Substring(0, text.Length-1); //Remove trailing '/'
			}
			
			return text;
		}

		/// <summary>
		/// Loads the Texture2D from disk.  If not found, returns null.
		/// </summary>
		/// <returns>The Texture2D.</returns>
		/// <param name="directory">Directory.</param>
		/// <param name="subDirectory">Sub directory.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="expiryTime">The amount of milliseconds to check for expired texture.  If 0, no expire time is checked.</param>
		public static Texture2D LoadTexture2D(DirectoryType directory, string subDirectory, string fileName, int width, int height, double expiryTime = 0)
		{
			// Trimmed so the joins below do not double separators: "/icons/" and "/a.png" give
			// "<base>/icons/a.png".
			subDirectory = TrimTrailingSlashes(TrimLeadingSlashes (subDirectory));
			fileName = TrimLeadingSlashes (fileName);
			
			//Path
			string path = GetPath (directory) + "/" + subDirectory;
			CreateDirectoryIfNotExists(path);
			
			//File path
			string filePath = path + "/" + fileName;
			
			//Load file if exists
			if (File.Exists (filePath)) {
				// An expiryTime of 0 turns off the age check. Otherwise, for example, a file
				// written 90000 ms ago with expiryTime 60000 fails 90000 < 60000 and null comes
				// back, which is the same result as for a missing file.
				DateTime writeTime = File.GetLastWriteTime(filePath);
				
				//Load and return if found
				if ((DateTime.Now - writeTime).TotalMilliseconds < expiryTime || expiryTime == 0) {
					byte[] data = File.ReadAllBytes (filePath);
					// The width and height only size the initial texture; LoadImage replaces it
					// with the decoded image, size included.
					Texture2D result = new Texture2D (width, height, TextureFormat.ARGB32, false);
					result.LoadImage (data);
					Print("Found recently cached image: " + filePath);
					
					return result;
				}
				Print("Cached image is too old");
				return null;
			}
			
			return null;
		}
		
		public static void SaveTexture2D(DirectoryType directory, string subDirectory, string fileName, Texture2D texture, TextureType textureType)
		{
			subDirectory = TrimTrailingSlashes(TrimLeadingSlashes (subDirectory));
			fileName = TrimLeadingSlashes (fileName);
			
			//Path
			string path = GetPath (directory) + "/" + subDirectory;
			CreateDirectoryIfNotExists(path);
			
			//File path
			string filePath = path + "/" + fileName;
			
			//Save as PNG or JPG
			if (textureType == TextureType.PNG) {
				
				//File Extension
				if (!filePath.EndsWith(".png")) {
					// The extension is added unless the name already ends in ".png", and the check
					// is case-sensitive. Any other texture type takes the JPG branch, which does
					// the same with ".jpg". LoadTexture2D adds no extension, so it needs the full
					// name.
					filePath += ".png";
				}
				
				File.WriteAllBytes (filePath, texture.EncodeToPNG ());
			}else{
				
				//File Extension
				if (!filePath.EndsWith(".jpg")) {
					filePath += ".jpg";
				}
				
				File.WriteAllBytes (filePath, texture.EncodeToJPG ());
			}
		}
		
		public static void SaveBinaryData(DirectoryType directory, string subDirectory, string fileName, object data)
		{
			subDirectory = TrimTrailingSlashes(TrimLeadingSlashes (subDirectory));
			fileName = TrimLeadingSlashes (fileName);
			
			//Path
			string path = GetPath (directory) + "/" + subDirectory;
			CreateDirectoryIfNotExists(path);
			
			//File path
			string filePath = path + "/" + fileName;
			
			Print("Saving binary data file: " + filePath);
			
			//Save
			using (FileStream file = File.Open (filePath, FileMode.Create)) {
				Print("File opened/created");
				
				// The stream was opened with FileMode.Create, which truncates an existing file, so
				// each save replaces the last one. BinaryFormatter throws if any object in the
				// graph is not serializable.
				BinaryFormatter bf = new BinaryFormatter ();
				bf.Serialize (file, data);

				Print("File saved");
			}
		}
		
		public static object LoadBinaryData(DirectoryType directory, string subDirectory, string fileName)
		{			
			subDirectory = TrimTrailingSlashes(TrimLeadingSlashes (subDirectory));
			fileName = TrimLeadingSlashes (fileName);
			
			//Path
			string path = GetPath (directory) + "/" + subDirectory;
			
			//File path
			string filePath = path + "/" + fileName;
			
			Print("Loading binary data file: " + filePath);
			
			//Load file if exists and holds data
			if (File.Exists (filePath) && new FileInfo (filePath).Length > 0) {
				// An empty file counts as missing, so a zero-byte file yields null instead of a
				// deserialization error; callers cast the returned object themselves.
				using (FileStream file = File.Open (filePath, FileMode.Open)) {
					Print("File opened");
					
					BinaryFormatter bf = new BinaryFormatter ();
					object data = bf.Deserialize (file);

					Print("File loaded");
					
					return data;
				}
			}else{
				Print("File does not exist");
			}			
			return null;
		}
		
		public static void DeleteData(DirectoryType directory, string subDirectory, string fileName)
		{			
			subDirectory = TrimTrailingSlashes(TrimLeadingSlashes (subDirectory));
			fileName = TrimLeadingSlashes (fileName);
			
			//Path
			string path = GetPath (directory) + "/" + subDirectory;
			
			//File path
			string filePath = path + "/" + fileName;
			
			// Deleting a file that isn't there does nothing.
			if (File.Exists (filePath)) {
				File.Delete(filePath);
			}
		}
		
		public static bool FileExists(DirectoryType directory, string subDirectory, string fileName)
		{			
			subDirectory = TrimTrailingSlashes(TrimLeadingSlashes (subDirectory));
			fileName = TrimLeadingSlashes (fileName);
			
			//Path
			string path = GetPath (directory) + "/" + subDirectory;
			
			//File path
			string filePath = path + "/" + fileName;
			
			return File.Exists(filePath);
		}	
		
		private static void CreateDirectoryIfNotExists(string directoryPath)
		{
			if (!Directory.Exists(directoryPath)) {
				Print("Creating directory: " + directoryPath);
				Directory.CreateDirectory(directoryPath);
			}
		}
		
		private static string GetPath(DirectoryType directoryType)
		{
			// Any other directory type gives an empty base, so the joined path starts at "/".
			switch (directoryType) {
				case DirectoryType.PersistentData:
					return Application.persistentDataPath;
				case DirectoryType.TemporaryCache:
					return Application.temporaryCachePath;
			}
			return string.Empty;
		}
		
		public static void Print(string message)
		{
			// GetCurrentMethod returns Print itself here, so every message is prefixed with
			// "Lanretor.Data.FileHelper: ".
			MethodBase currentMethod = MethodBase.GetCurrentMethod();
			Debug.Log (currentMethod.DeclaringType + ": " + message);
		}
	}
}
