// Stand-in for the maker's DralaLin.Windows.Controls library (not available): paints menu items
// with an image beside their text, as Form1 asks for its main and context menus.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DralaLin.Windows.Controls.Menus {
	/// <summary>
	/// Owner-draws the menu items given to SetMenuImage: a column for the image (left blank when
	/// the list has no image at that index), then the text and the shortcut.
	/// </summary>
	public class MenuPainter {
		private const int Gap = 4;
		private ImageList images;
		private Hashtable indexes = new Hashtable();

		/// <param name="menu">The menu whose items are painted.</param>
		/// <param name="images">The images the item indexes refer to.</param>
		public MenuPainter(MainMenu menu, ImageList images) {
			this.images = images;
		}

		/// <summary>
		/// Paints the item with the image at imageIndex of the list.
		/// </summary>
		public void SetMenuImage(MenuItem item, int imageIndex) {
			if (!indexes.ContainsKey(item)) {
				item.OwnerDraw = true;
				item.MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
				item.DrawItem += new DrawItemEventHandler(OnDrawItem);
			}
			indexes[item] = imageIndex;
		}

		private Size ImageSize {
			get {return images == null ? new Size(16, 16) : images.ImageSize;}
		}

		private static string ShortcutText(MenuItem item) {
			if (!item.ShowShortcut || item.Shortcut == Shortcut.None) {return string.Empty;}
			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)item.Shortcut);
		}

		private static StringFormat Format(StringAlignment alignment) {
			StringFormat format = new StringFormat();
			format.HotkeyPrefix = HotkeyPrefix.Show;
			format.FormatFlags = StringFormatFlags.NoWrap;
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = alignment;
			return format;
		}

		private void OnMeasureItem(object sender, MeasureItemEventArgs e) {
			MenuItem item = (MenuItem)sender;
			Font font = SystemInformation.MenuFont;
			SizeF text = e.Graphics.MeasureString(item.Text, font, PointF.Empty, Format(StringAlignment.Near));
			string shortcut = ShortcutText(item);
			float width = text.Width;
			if (shortcut.Length > 0) {width += 3 * Gap + e.Graphics.MeasureString(shortcut, font).Width;}
			e.ItemWidth = ImageSize.Width + 4 * Gap + (int)Math.Ceiling(width);
			e.ItemHeight = Math.Max(ImageSize.Height, font.Height) + Gap;
		}

		private void OnDrawItem(object sender, DrawItemEventArgs e) {
			MenuItem item = (MenuItem)sender;
			bool selected = (e.State & DrawItemState.Selected) != 0;
			Rectangle bounds = e.Bounds;
			e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Menu, bounds);

			Rectangle box = new Rectangle(bounds.Left + Gap, bounds.Top + (bounds.Height - ImageSize.Height) / 2, ImageSize.Width, ImageSize.Height);
			int index = (int)indexes[item];
			if (images != null && index >= 0 && index < images.Images.Count) {
				images.Draw(e.Graphics, box.Location, index);
			} else if (item.Checked) {
				ControlPaint.DrawMenuGlyph(e.Graphics, box, MenuGlyph.Checkmark);
			}

			Brush brush = !item.Enabled ? SystemBrushes.GrayText : (selected ? SystemBrushes.HighlightText : SystemBrushes.MenuText);
			Font font = SystemInformation.MenuFont;
			RectangleF text = new RectangleF(box.Right + 2 * Gap, bounds.Top, bounds.Right - box.Right - 3 * Gap, bounds.Height);
			e.Graphics.DrawString(item.Text, font, brush, text, Format(StringAlignment.Near));
			string shortcut = ShortcutText(item);
			if (shortcut.Length > 0) {
				e.Graphics.DrawString(shortcut, font, brush, text, Format(StringAlignment.Far));
			}
		}
	}
}
