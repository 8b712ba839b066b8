using UnityEngine;

namespace BriveRel
{
	/// <summary>
	/// Text drawn in screen space at a pixel position (y from the top), at most maxLength characters.
	/// </summary>
	public class TextBox
	{
		int posX = 0;
		int posY = 0;
		int fontSize = 0;
		int lineCount = 1;
		Color color = Color.white;
		int maxLength = 0;
		ScreenAnchor anchor = ScreenAnchor.Center;
		string text = string.Empty;

		public void start(int x, int y, int size, int line, Color col, int length, ScreenAnchor anc)
		{
			posX = x;
			posY = y;
			fontSize = size;
			lineCount = line;
			color = col;
			maxLength = length;
			anchor = anc;
		}

		public void setText(string str)
		{
			if (str == null) str = string.Empty;
			text = (maxLength > 0 && str.Length > maxLength) ? str.Substring(0, maxLength) : str;
		}

		public void setPosition(int x, int y)
		{
			posX = x;
			posY = y;
		}
	}
}
