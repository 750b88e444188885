using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class SaveStateExporter {
	// Constants ============================================================ //
	private const int FILE_HEADER_SIZE = 12; // Bytes.
	private const string SAVE_FILE_EXTENSION = ".sav";

	// Properties- Public =================================================== //
	public static bool CompressionEnabled { get; set; }

	// Properties- Private ================================================== //
	private static bool s_encryption_enabled = false;
	private static string s_encryption_key = null;

	private static uint[] s_file_header = null;

	// Constants ============================================================ //
	private const byte SAVE_FILE_VERSION = 1;

	// Properties- Public =================================================== //
	public static bool EncryptionEnabled {
		get { return s_encryption_enabled; }
		set {
			// Only turn on encryption if we have a valid key.
			if (!value || !String.IsNullOrEmpty(EncryptionKey)) {
				s_encryption_enabled = value;
			}
		}
	}

	public static string EncryptionKey {
		get { return s_encryption_key; }
		set {
			if (!String.IsNullOrEmpty(value)) {
				s_encryption_key = value;
			}
		}
	}

	// Enums ================================================================ //
	private enum FileHeaderIndices:byte {
		HeaderSizeIndex = 0,
		SaveFileVersion,
		FileEncryptionIndex,

		NumIndices
	};

	// Class Functions ====================================================== //
	private static void concatenate_data(byte[] source_buffer, byte[] target_buffer, ref uint target_offset) {
		Buffer.BlockCopy(source_buffer, 0, target_buffer, (int) target_offset, source_buffer.Length);
		target_offset += (uint) source_buffer.Length;
	}

	private static void create_data_directory_if_needed() {
		string saveFileDirectory = get_save_file_directory();

		if (!Directory.Exists(saveFileDirectory)) {
			Directory.CreateDirectory(saveFileDirectory);
		}
	}

	private static byte[] create_file_header() {
		int[] headerIntArray = new int[(int) FileHeaderIndices.NumIndices];
		headerIntArray[(int) FileHeaderIndices.HeaderSizeIndex] = FILE_HEADER_SIZE;
		headerIntArray[(int) FileHeaderIndices.SaveFileVersion] = SAVE_FILE_VERSION;
		headerIntArray[(int) FileHeaderIndices.FileEncryptionIndex] = (EncryptionEnabled ? 1 : 0);

		byte[] headerByteArray = new byte[FILE_HEADER_SIZE];

		Buffer.BlockCopy(headerIntArray, 0, headerByteArray, 0, FILE_HEADER_SIZE);

		return headerByteArray;
	}

	private static bool decrypt_data_in_place(byte[] data) {
		// Make sure we have a key.
		if (String.IsNullOrEmpty(EncryptionKey)) {
			return false;
		}

		return CryptoUtilities.gc_rc4_byte_decrypt(data, EncryptionKey);
	}

	public static void delete_save_files(string save_file_name) {
		if (!String.IsNullOrEmpty(save_file_name)) {
			string savePath = get_save_file_path(save_file_name);

			if (File.Exists(savePath)) {
				File.Delete(savePath);
			}
		}
	}

	private static void deserialize_dictionary<T>(Dictionary<string, T> dictionary, byte[] raw_save_data, ref int save_data_byte_index) {
		int numEntries = BitConverter.ToInt32(raw_save_data, save_data_byte_index);
		save_data_byte_index += 4;

		T[] valueArray = new T[numEntries];

		int valuesLength = numEntries * get_size_of_type<T>();
		Buffer.BlockCopy(raw_save_data, save_data_byte_index, valueArray, 0, valuesLength);
		save_data_byte_index += valuesLength;

		string[] keyArray = new string[numEntries];

		for (int byteI = 0; byteI < numEntries; byteI++) {
			int keyLength = BitConverter.ToInt32(raw_save_data, save_data_byte_index);
			save_data_byte_index += 4;

			byte[] keyBytes = new byte[keyLength];
			Buffer.BlockCopy(raw_save_data, save_data_byte_index, keyBytes, 0, keyLength);
			save_data_byte_index += keyLength;

			keyArray[byteI] = Encoding.ASCII.GetString(keyBytes); // Strings are stored as ASCII.
		}

		for (int keyI = 0; keyI < numEntries; keyI++) {
			string key = keyArray[keyI];

			if (!dictionary.ContainsKey(key)) { // Add new if missing.
				dictionary.Add(key, valueArray[keyI]);
			} else {
				dictionary[key] = valueArray[keyI];
			}
		}
	}

	private static void deserialize_string_dictionary(Dictionary<string, string> dictionary, byte[] raw_save_data, ref int save_data_byte_index) {
		// First, pick out all of the values.

		// Figure out how many entries we're working with.
		int numEntries = BitConverter.ToInt32(raw_save_data, save_data_byte_index);
		save_data_byte_index += 4;

		string[] valueArray = new string[numEntries];

		for (int valueI = 0; valueI < numEntries; valueI++) {
			// Figure out how long the string is.
			int valueLength = BitConverter.ToInt32(raw_save_data, save_data_byte_index);
			save_data_byte_index += 4;

			// Unpack the string.
			byte[] valueBytes = new byte[valueLength];
			Buffer.BlockCopy(raw_save_data, save_data_byte_index, valueBytes, 0, valueLength);
			save_data_byte_index += valueLength;

			valueArray[valueI] = Encoding.UTF8.GetString(valueBytes);
		}

		// Now, pick out all of the keys.
		string[] keyArray = new string[numEntries];

		for (int keyI = 0; keyI < numEntries; keyI++) {
			// Figure out how long the string is.
			int keyLength = BitConverter.ToInt32(raw_save_data, save_data_byte_index);
			save_data_byte_index += 4;

			// Unpack the string.
			byte[] keyBytes = new byte[keyLength];
			Buffer.BlockCopy(raw_save_data, save_data_byte_index, keyBytes, 0, keyLength);
			save_data_byte_index += keyLength;

			keyArray[keyI] = Encoding.UTF8.GetString(keyBytes);
		}

		// Finally, associate the keys with the values (and add new keys if necessary).
		for (int keyI = 0; keyI < numEntries; keyI++) {
			string key = keyArray[keyI];

			if (!dictionary.ContainsKey(key)) { // Add new if missing.
				dictionary.Add(key, valueArray[keyI]);
			} else {
				dictionary[key] = valueArray[keyI];
			}
		}
	}

	public static string get_save_file_directory() {
		string saveFileDirectory = String.Empty;

		return (!String.IsNullOrEmpty(saveFileDirectory) ? saveFileDirectory : Application.persistentDataPath);
	}

	private static string get_save_file_path(string save_file_name) {
		return get_save_file_directory() + "/" + save_file_name + SAVE_FILE_EXTENSION;
	}

	private static int get_size_of_type<T>() {
		int sizeOfType = 0;
		Type typeOfType = typeof(T);

		if (typeOfType == typeof(Int32)) {
			sizeOfType = 4;
		} else if (typeOfType == typeof(UInt32)) {
			sizeOfType = 4;
		} else if (typeOfType == typeof(float)) {
			sizeOfType = 4;
		}

		return sizeOfType;
	}

	public static byte[] load_bytes_from_file(string save_file_name) {
		if (String.IsNullOrEmpty(save_file_name)) {
			return null;
		}

		// Grab the save file, if it exists.
		string savePath = get_save_file_path(save_file_name);
		if (!File.Exists(savePath)) {
			return null;
		}

		// Grab the file header first.
		s_file_header = read_file_header(savePath);
		if (s_file_header == null) {
			return null;
		}

		byte[] databytes = null;

		// Now pull out the actual data.
		try {
			using (FileStream file_stream = new FileStream(savePath, FileMode.Open, FileAccess.Read)) {
				int fullFileLength = (int) file_stream.Length;

				if (fullFileLength <= FILE_HEADER_SIZE) {
					return null;
				}

				file_stream.Seek(FILE_HEADER_SIZE, SeekOrigin.Begin); // Skip past the file header in our search.

				int dataLength = fullFileLength - FILE_HEADER_SIZE;
				databytes = new byte[dataLength];

				if (file_stream.Read(databytes, 0, dataLength) != dataLength) {
					return null;
				}
			}
			return databytes;
		} catch (Exception) {
			return null;
		}
	}

	public static bool load_game_state_from_data(byte[] data, Dictionary<string, int> int_dictionary, Dictionary<string, float> float_dictionary, Dictionary<string, string> string_dictionary) {
		if (EncryptionEnabled && !decrypt_data_in_place(data)) {
			return false;
		}
		try {
			parse_data(data, int_dictionary, float_dictionary, string_dictionary);
		} catch (Exception) {
			return false;
		}
		return true;
	}

	public static bool load_game_state_from_file(string save_file_name, Dictionary<string, int> int_dictionary, Dictionary<string, float> float_dictionary, Dictionary<string, string> string_dictionary) {
		// Grab the data from the file.
		byte[] data = load_bytes_from_file(save_file_name);

		// Null means there was some kind of error (or no save file) and we'll use the default settings instead.
		if (data == null) {
			return false;
		}

		// Check to see if we have to decrypt.
		if (Convert.ToBoolean(s_file_header[(int) FileHeaderIndices.FileEncryptionIndex]) && !decrypt_data_in_place(data)) {
			return false; // False means that we failed to decrypt the data.
		}

		// Grab the data we need.
		try {
			parse_data(data, int_dictionary, float_dictionary, string_dictionary);
		} catch (Exception) {
			return false;
		}

		return true;
	}

	// Only call this if we know that the data wasn't encrypted (or if we've decrypted it).
	private static void parse_data(byte[] data, Dictionary<string, int> int_dictionary, Dictionary<string, float> float_dictionary, Dictionary<string, string> string_dictionary) {
		try {
			int byteIndex = 0;

			if (int_dictionary != null) {
				deserialize_dictionary(int_dictionary, data, ref byteIndex);
			}
			if (float_dictionary != null) {
				deserialize_dictionary(float_dictionary, data, ref byteIndex);
			}
			if (string_dictionary != null) {
				deserialize_string_dictionary(string_dictionary, data, ref byteIndex);
			}
		} catch (Exception) {
			throw;
		}
	}

	private static uint[] read_file_header(string save_file_path) {
		try {
			using (FileStream file_stream = new FileStream(save_file_path, FileMode.Open, FileAccess.Read)) {
				// Check to make sure our file isn't too tiny.
				byte[] headerByteArray = new byte[FILE_HEADER_SIZE];

				if (file_stream.Read(headerByteArray, 0, FILE_HEADER_SIZE) != FILE_HEADER_SIZE) {
					return null;
				}

				uint[] headerUIntArray = new uint[(int) FileHeaderIndices.NumIndices];
				Buffer.BlockCopy(headerByteArray, 0, headerUIntArray, 0, FILE_HEADER_SIZE);

				// Check to see if it's an actual save file.
				uint headerSize = headerUIntArray[(int) FileHeaderIndices.HeaderSizeIndex];
				if (headerSize != FILE_HEADER_SIZE) {
					return null;
				}

				// Check to see if our version numbers match.
				uint saveFileVersion = headerUIntArray[(int) FileHeaderIndices.SaveFileVersion];
				if (saveFileVersion != SAVE_FILE_VERSION) {
					// We have an incompatible save file, and don't know how to upgrade. Stop the loading.
					return null;
				}
				return headerUIntArray;
			}
		} catch (Exception) {
			return null;
		}
	}

	public static byte[] save_game_state_to_file(string save_file_name, Dictionary<string, int> int_dictionary, Dictionary<string, float> float_dictionary, Dictionary<string, string> string_dictionary) {
		// No reason to save if there's nothing to save.
		if (String.IsNullOrEmpty(save_file_name)) {
			return null;
		}

		byte[] intData = serialize_dictionary(int_dictionary);
		byte[] floatData = serialize_dictionary(float_dictionary);
		byte[] stringData = serialize_string_dictionary(string_dictionary);

		int dictionaryData = intData.Length + floatData.Length + stringData.Length;

		byte[] databytes;

		try {
			byte[] gameData = new byte[dictionaryData];

			// Copy the data together.
			uint targetOffset = 0;
			concatenate_data(intData, gameData, ref targetOffset);
			concatenate_data(floatData, gameData, ref targetOffset);
			concatenate_data(stringData, gameData, ref targetOffset);

			// Check to see if we're encrypting.
			if (EncryptionEnabled) {
				CryptoUtilities.gc_rc4_byte_encrypt(gameData, EncryptionKey);
			}

			// Generate an header. It lets us recognize the file, its version and whether it is encrypted.
			byte[] header = create_file_header();

			// Save our data.
			string savePath = get_save_file_path(save_file_name);

			create_data_directory_if_needed();

			using (FileStream file_stream = new FileStream(savePath, FileMode.Create)) {
				file_stream.Write(header, 0, header.Length);
				file_stream.Write(gameData, 0, gameData.Length);
			}

			// Record this save in the sd cardtoo if debug mode.
			if (Debug.isDebugBuild && Application.platform == RuntimePlatform.Android) {
				savePath = "/sdcard/" + save_file_name + SAVE_FILE_EXTENSION;

				using (FileStream file_stream = new FileStream(savePath, FileMode.Create)) {
					file_stream.Write(header, 0, header.Length);
					file_stream.Write(gameData, 0, gameData.Length);
				}
			}

			databytes = gameData;
		} catch (Exception) {
			return null;
		}

		return databytes;
	}

	private static byte[] serialize_dictionary<T>(Dictionary<string, T> dictionary) {
		if (dictionary == null) {
			return new byte[0];
		}

		byte[] databytes = null;

		int numEntries = dictionary.Count;

		// First, separate the strings and their values. We'll use the order to build our header.
		List<string> keys = new List<string>(numEntries);
		List<T> values = new List<T>(numEntries);

		int keyArrayLength = (numEntries) * 4;

		foreach (KeyValuePair<string, T> entry in dictionary) {
			values.Add(entry.Value);
			keys.Add(entry.Key);

			keyArrayLength += entry.Key.Length;
		}

		int sizeOfType = get_size_of_type<T>();

		int totalData = 4 + (numEntries * sizeOfType) + keyArrayLength;

		databytes = new byte[totalData];

		byte[] bytesLength = BitConverter.GetBytes(numEntries);
		Buffer.BlockCopy(bytesLength, 0, databytes, 0, 4);

		int targetOffset = 4;
		for (int valueI = 0; valueI < values.Count; valueI++) {
			Buffer.BlockCopy(new[] { values[valueI] }, 0, databytes, targetOffset, sizeOfType);
			targetOffset += sizeOfType;
		}

		// Add the strings (and their length, so we can disassemble it later.
		for (int keyI = 0; keyI < numEntries; keyI++) {
			int keyLength = keys[keyI].Length;
			Buffer.BlockCopy(BitConverter.GetBytes(keyLength), 0, databytes, targetOffset, 4);
			targetOffset += 4;

			byte[] keyBytes = Encoding.ASCII.GetBytes(keys[keyI]);
			Buffer.BlockCopy(keyBytes, 0, databytes, targetOffset, keyLength);
			targetOffset += keyBytes.Length; // Use the actual length of the key, just to be safe.
		}

		return databytes;
	}

	private static byte[] serialize_string_dictionary(Dictionary<string, string> dictionary) {
		if (dictionary == null) {
			return new byte[0];
		}

		byte[] databytes = null;

		int numEntries = dictionary.Count;

		// First, separate the strings. We'll use the order to build our header.
		List<string> keys = new List<string>(numEntries);
		List<string> values = new List<string>(numEntries);

		uint keyArrayLength = (uint) (numEntries * 4);
		uint valueArrayLength = (uint) (numEntries * 4);

		foreach (KeyValuePair<string, string> entry in dictionary) {
			keys.Add(entry.Key);
			values.Add(entry.Value);

			// Figure out the actual length of our strings.
			byte[] keyStringBytes = Encoding.UTF8.GetBytes(entry.Key);
			byte[] valueStringBytes = Encoding.UTF8.GetBytes(entry.Value);
			keyArrayLength += (uint) keyStringBytes.Length;
			valueArrayLength += (uint) valueStringBytes.Length;
		}

		// Calculate the total length of our data.
		uint totalData = 4 + keyArrayLength + valueArrayLength;

		// Create the array.
		databytes = new byte[totalData];

		// Figure out how many strings (or keys) we have and add them to the list.
		byte[] bytesLength = BitConverter.GetBytes(numEntries);
		Buffer.BlockCopy(bytesLength, 0, databytes, 0, 4);

		// Now we'll add all of our values.
		int targetOffset = 4;
		for (int valueI = 0; valueI < values.Count; valueI++) {
			// Do some conversions.
			byte[] valueBytes = Encoding.UTF8.GetBytes(values[valueI]);
			uint valueLength = (uint) valueBytes.Length;

			// Add the length of the value and then the value to the stream.
			Buffer.BlockCopy(BitConverter.GetBytes(valueLength), 0, databytes, targetOffset, 4);
			targetOffset += 4;

			Buffer.BlockCopy(valueBytes, 0, databytes, targetOffset, (int) valueLength);
			targetOffset += valueBytes.Length; // Use the actual length of the value, just to be safe.
		}

		// Add the keys (and their length, so we can disassemble it later).
		for (int keyI = 0; keyI < numEntries; keyI++) {
			// More conversions.
			byte[] keyBytes = Encoding.UTF8.GetBytes(keys[keyI]);
			int keyLength = keyBytes.Length;

			// Copy the length and then the string.
			Buffer.BlockCopy(BitConverter.GetBytes(keyLength), 0, databytes, targetOffset, 4);
			targetOffset += 4;

			Buffer.BlockCopy(keyBytes, 0, databytes, targetOffset, keyLength);
			targetOffset += keyBytes.Length; // Use the actual length of the key, just to be safe.
		}

		return databytes;
	}
}
