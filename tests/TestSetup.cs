using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HearCoach.Tests
{
	static class TestSetup
	{
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "hearcoach-tests-" + Guid.NewGuid().ToString("N"));

		/// <summary>Standard error, the device's log, where the audio stand-in says what it plays.</summary>
		public static readonly StringWriter Log = new StringWriter();
		public static readonly TextWriter SyncLog = TextWriter.Synchronized(Log);

		/// <summary>The tests get their own HOME, so the database starts clean and the user's is never touched.</summary>
		[ModuleInitializer]
		public static void Init()
		{
			Directory.CreateDirectory(Path.Combine(Home, "Documents")); // the Personal folder
			Environment.SetEnvironmentVariable("HOME", Home);
			Console.SetError(SyncLog);
		}

		/// <summary>Writes a silent 8 kHz 16-bit mono WAV of the given length.</summary>
		public static string Wav(string name, int milliseconds)
		{
			string path = Path.Combine(Home, name);
			int dataSize = milliseconds * 16;
			using (var writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write("RIFF".ToCharArray());
				writer.Write(36 + dataSize);
				writer.Write("WAVEfmt ".ToCharArray());
				writer.Write(16);
				writer.Write((short)1);
				writer.Write((short)1);
				writer.Write(8000);
				writer.Write(16000);
				writer.Write((short)2);
				writer.Write((short)16);
				writer.Write("data".ToCharArray());
				writer.Write(dataSize);
				writer.Write(new byte[dataSize]);
			}
			return path;
		}
	}
}
