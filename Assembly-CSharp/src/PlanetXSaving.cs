using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using ProtoBuf;

using PlanetXSerializableClasses;

class PlanetXSaving 
{
	const string FILENAME = "GameData.bin";
	static string filePath = Path.Combine(Application.persistentDataPath, FILENAME);

	static List<DataHeader> LoadDataHeadersFromFile()
	{
		if (File.Exists(filePath))
		{
			using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
			{
				try
				{
					return PlanetX.Deserialize<List<DataHeader>>(fileStream);
				}
				catch (ProtoException e)
				{
					Debug.LogError("PlanetXSaving.LoadFromFile, ProtoException: " + e.Message);
				}
			}
		}
		return null;
	}

	static public bool LoadFromFile<T>(out T _data) where T : class
	{
		_data = null;
		// Does the file exist
		if (File.Exists(filePath))
		{
			// Try and open the file stream
			using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
			{
				try
				{
					// Deserialize header
					List<DataHeader> fileHeaders = PlanetX.Deserialize<List<DataHeader>>(fileStream);
					
					Type dataType = typeof(T);
					int max = fileHeaders.Count;
					for(int i = 0; i < max; ++i)
					{
						if(fileHeaders[i].dataType == dataType)
						{
							_data = PlanetX.Deserialize<T>(new MemoryStream(fileHeaders[i].data));
							return true;
						}
					}
				}
				catch (ProtoException e)
				{
					Debug.LogError("PlanetXSaving.LoadFromFile, ProtoException: " + e.Message);
				}
			}
		}
		return false;
	}
	
	static public bool SaveToFile<T>(T _data) where T : class
	{
		// Is the given object valid
		if (_data == null) 
			return false;
		
		try
		{
			// check if file exists, get header data, serialize % data
			// Write both to file, ovveride file if data
			bool fileExists = true;
			List<DataHeader> _fileHeaders;
			// If file isn't found header list will be null
			if((_fileHeaders = LoadDataHeadersFromFile()) == null)
			{
				// Create new list
				_fileHeaders = new List<DataHeader>();
				// The file will be created
				fileExists = false;
			}

			// Find  header and remove it
			if(_fileHeaders.Exists(header => header.dataType == typeof(T) ? _fileHeaders.Remove(header) : false))
			{
				// Can't overoad the data, because it can be a different size
			}
			
			// Serialize the data
			using(MemoryStream memStream = new MemoryStream())
			{
				PlanetX.Serialize(memStream, _data);
				// Add that to the file header lit
				_fileHeaders.Add(new DataHeader(typeof(T), memStream.ToArray()));
			}
				
			using (FileStream fileStream = fileExists ? File.OpenWrite(filePath) : File.Create(filePath))
			{
				// Serialize file
				PlanetX.Serialize(fileStream, _fileHeaders);
				// Remove remaining data
				fileStream.SetLength(fileStream.Position);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("PlanetXSaving.SaveToFile: " + e.Message);
			return false;
		}
		return true;
	}
}
