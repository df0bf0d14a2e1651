/*
 * Pairs a captured string with the box it came from, and treats two captures as equal only when
 * both box and text match.
 */
using System;

namespace PseudoPad
{
	/// <summary>
	/// Stores a string capture value.
	/// </summary>
	public struct StringCapture
	{
		public CaptureType Type;
		public string Text;

		public StringCapture(CaptureType type, string text)
		{
			Type = type;
			Text = text;
		}

		public static bool operator ==(StringCapture sc1, StringCapture sc2)
		{
			if(sc1.Type != sc2.Type) return false;
			// The left operand's Text must not be null, since Equals is called on it; the
			// comparison is ordinal, so case matters.
			if(!sc1.Text.Equals(sc2.Text)) return false;
			return true;
		}

		public static bool operator !=(StringCapture sc1, StringCapture sc2)
		{
			return !(sc1 == sc2);
		}
	}
}
