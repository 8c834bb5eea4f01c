/*
 * Maps a sound level in decibels to an FMOD volume using a fixed table of nine points, from 12 dB
 * at 0.0001 up to 94 dB at 1. A level that falls between points is estimated along the straight
 * line through the table entries on either side of it.
 */
using System.Collections.Generic;
using System.Linq;
namespace HearCoachAudio
{
	///<summary>	Decibel to volume converter.
	/// </summary>
	public static class DecibelToVolumeConverter
	{
		/// <summary>
		/// Keys are decibels and values are volumes; the table is built once in the static
		/// constructor and only read afterwards.
		/// </summary>
		private static IDictionary<float, float> decibelVolumeDictionary;

		static DecibelToVolumeConverter()
		{
			decibelVolumeDictionary = new Dictionary<float, float>();
			decibelVolumeDictionary.Add(12f, 0.0001f);
			decibelVolumeDictionary.Add(32f, 0.001f);
			decibelVolumeDictionary.Add(52f, 0.01f);
			decibelVolumeDictionary.Add(72f, 0.1f);
			decibelVolumeDictionary.Add(77f, 0.2f);
			decibelVolumeDictionary.Add(82f, 0.3f);
			decibelVolumeDictionary.Add(87f, 0.5f);
			decibelVolumeDictionary.Add(92f, 0.8f);
			decibelVolumeDictionary.Add(94f, 1f);
		}

		/// <summary>
		/// Convert the decibel to volume level
		/// </summary>
		/// <param name="decibels">The decibels to convert</param>
		/// <returns>The volume level</returns>
		public static float ConvertDecibelsToVolumeLevel(float decibels)
		{
			// get list of keys (sorted by absolute distance to given decibel)
			IList<float> keys = decibelVolumeDictionary.Keys.OrderBy(x => System.Math.Abs(decibels - x)).ToList();
			// Takes the nearest key and the nearest one on the other side of the level. For example,
			// at 80 dB those are 82 (0.3) and 77 (0.2), giving (80-82)*(0.2-0.3)/(77-82)+0.3 = 0.26,
			// and at 68 dB they are 72 and 52, giving 0.082. A level outside 12 to 94 has no key on
			// the other side and extrapolates along the end segment, so 96 gives 1.2. A tie such as
			// 84.5 may pick 82 or 87 first, but both define the same line and give 0.4.
			float closestDb = keys[0];
			float secondClosestDb = keys.Where(x => (x - decibels) * (closestDb - decibels) < 0).DefaultIfEmpty(keys[1]).First();
			float mappedClosestDb = decibelVolumeDictionary[closestDb];
			float mappedSecondClosestDb = decibelVolumeDictionary[secondClosestDb];

			// Within 0.01 dB of a key the table value is returned directly, e.g. 72 gives 0.1.
			if (System.Math.Abs(decibels - closestDb) < 0.01)
			{
				// we have the exact match on the decibel
				return mappedClosestDb;
			}

			// perform interpolation 
			return (decibels - closestDb) * (mappedSecondClosestDb - mappedClosestDb) / (secondClosestDb - closestDb) + mappedClosestDb;
		}
	}
}
