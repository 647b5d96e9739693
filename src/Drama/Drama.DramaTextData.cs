using System.Collections.Generic;
using System.IO;

namespace Drama
{
	public class DramaTextData
	{
		public Dictionary<int, string> texts = new Dictionary<int, string>();

		public DramaTextData(string str)
		{
			using (StringReader reader = new StringReader(str))
			{
				this.Parse(reader);
			}
		}

		/// <summary>
		/// Lines alternate: an integer id, then its text. A non-numeric id line throws
		/// FormatException, and a repeated id throws on Add. A trailing id with no text line is
		/// never stored.
		/// </summary>
		private void Parse(StringReader reader)
		{
			int id = 0;
			int odd_even = 0;
			while (-1 < reader.Peek())
			{
				if (odd_even % 2 == 0)
				{
					id = int.Parse(reader.ReadLine());
				}
				else
				{
					string text = reader.ReadLine();
					text = text.Replace("<br>", System.Environment.NewLine);
					texts.Add(id, text);
				}
				odd_even++;
			}
		}
	}
}
