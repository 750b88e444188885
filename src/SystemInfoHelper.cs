using UnityEngine;
using System;

public static class SystemInfoHelper
{
	public static int get_number_of_os_version_sets()
	{
		char[] delim = {'.'};
		return get_os_version_number().Split( delim ).Length;
	}

	public static string get_os_version_number()
	{
		var os_substring_reversed = string.Empty;
		var os_substring = SystemInfo.operatingSystem;
		char[] locale_os_version_array = new char[os_substring.Length];
		
		// Last index is ( os_substring.Length - 1 ).
		for( int i = ( os_substring.Length - 1 ); i >= 0; i-- )
		{
			// Nothing after the last space because it has already been reached and the iteration should break.
			if( os_substring[i] == ' ' )
				break;
			
			// For every letter or number AFTER the last space, add it to the array.
			os_substring_reversed += os_substring[i].ToString();
		}

		locale_os_version_array = os_substring_reversed.ToCharArray();	// Note the reversed and not normal order!
		Array.Reverse( locale_os_version_array );
		return new string( locale_os_version_array );
	}

	public static int get_os_version_subset( int set )
	{
		char[] delim = {'.'};
		string[] os_substring_array = get_os_version_number().Split( delim );

		// Out of bounds.
		if( set >= os_substring_array.Length || set < 0 )
			return -1;

		int result = 0;
		int.TryParse( os_substring_array[set], out result ); // Get the first number from this set.
		return result;
	}

	public static bool is_os_version_greater_or_equal_to_this_version( string ver )
	{
		if( string.IsNullOrEmpty( ver ) )
		{
			return false;
		}

		char[] delim = {'.'};
		string[] os_ver_array = ver.Split( delim );
		int[] target = new int[os_ver_array.Length];
		
		for( int i = 0; i < os_ver_array.Length; i++ )
			target[i] = SystemInfoHelper.get_os_version_subset( i );

		for( int i = 0; i < os_ver_array.Length; i++ )
		{
			int source = 0;
			int.TryParse( os_ver_array[i], out source );

			// Target is any sub-version that is less than source.
			if( target[i] < source )
				return false;

			// If target is safely within range, don't bother comparing further versions.
			if( target[i] > source )
			{
				return true;
			}
		}

		return true; // Target is any sub-version that is equal to source.
	}
}
