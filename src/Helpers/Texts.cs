/*
 * Reads text assets without a byte-order mark and builds the split-separated save fields and the
 * timer text.
 */
using UnityEngine;
using System.Xml;
using System.IO;

namespace Helpers {
	public static class Texts {	
		
		public static string GetTextWithoutBOM(TextAsset textAsset) {
			string s;
			MemoryStream ms = new MemoryStream(textAsset.bytes);
			// With detection on, StreamReader uses the byte-order mark to pick the encoding and
			// leaves it out of the text.
			StreamReader sr = new StreamReader(ms, true);
			s = sr.ReadToEnd();
			sr.Close();
			ms.Close();
			return s;
		}
		
		public static XmlTextReader GetReader(TextAsset textAsset) {
			return new XmlTextReader(new StringReader(GetTextWithoutBOM(textAsset)));
		}
		
		public static string ToSaveFormat(string s) {
			// Each value carries a trailing separator, so values join straight into one string
			// that Split can break apart.
			return s + GameConfig.cSplit;
		}
	
		public static string ToSaveFormat(bool b) {
			return b ? ToSaveFormat("1") : ToSaveFormat("0");
		}

		public static string ToSaveFormat(char c) {
			return ToSaveFormat(c.ToString());
		}

		public static string ToSaveFormat(int i) {
			return ToSaveFormat(i.ToString());
		}		

		public static string ToSaveFormat(float f) {
			return ToSaveFormat(f.ToString());
		}
			
		public static string ToSaveFormat(Vector2 v) {
			return (ToSaveFormat(v.x) + ToSaveFormat(v.y));
		}
			
		public static string ToSaveFormat(Vector3 v) {
			return (ToSaveFormat(v.x) + ToSaveFormat(v.y) + ToSaveFormat(v.z));
		}
		
		public static string FormatTime(float timeElapsed) {
			
			int timeElapsedInSeconds = (int)timeElapsed;
			
			int minutes = timeElapsedInSeconds / 60;
			int seconds = timeElapsedInSeconds - (60*minutes);
			// Tenths come from the last digit of timeElapsed*10: 75.37 gives 753, then 3, so the
			// result is "01:15:03".
			int fraction = (int)(timeElapsed*10.0f);
			fraction -= (10 * (fraction/10));
						
			return string.Format( "{0:00}:{1:00}:{2:00}",minutes,seconds,fraction);
		}
	}
}
