using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController
{
	/// <summary>
	/// Two-pass octree quantizer. The first pass adds every visible pixel to an octree of
	/// maxColorBits levels; the tree is then reduced, deepest nodes first, until it has at most
	/// maxColors - 1 leaves, and each leaf's average colour becomes a palette entry. The entry
	/// after them holds transparencyColor and is given to every fully transparent pixel.
	/// </summary>
	internal class GIFOctreeQuantizer : GIFQuantizer
	{
		private Octree _octree;
		private int _maxColors;
		private Color _transparencyColor;
		private int _transparentIndex;

		public GIFOctreeQuantizer(int maxColors, int maxColorBits, Color transparencyColor)
			:
			base(false)
		{
			_octree = new Octree(maxColorBits);
			_maxColors = maxColors;
			_transparencyColor = transparencyColor;
		}

		protected override unsafe void InitialQuantizePixel(GIFQuantizer.Color32* pixel)
		{
			if (pixel->Alpha > 0)
				_octree.AddColor(pixel);
		}

		protected override unsafe byte QuantizePixel(GIFQuantizer.Color32* pixel)
		{
			if (pixel->Alpha == 0)
				return (byte)_transparentIndex;
			return (byte)_octree.GetPaletteIndex(pixel);
		}

		protected override ColorPalette GetPalette(ColorPalette palette)
		{
			ArrayList colors = _octree.Palletize(_maxColors - 1);
			for (int i = 0; i < colors.Count; i++)
				palette.Entries[i] = (Color)colors[i];
			_transparentIndex = colors.Count;
			palette.Entries[_transparentIndex] = _transparencyColor;
			return palette;
		}

		private class Node
		{
			public bool Leaf;
			public int PixelCount;
			public int Red;
			public int Green;
			public int Blue;
			public int PaletteIndex;
			public Node[] Children = new Node[8];
			/// <summary>Next node of the same level that can still be reduced.</summary>
			public Node NextReducible;
		}

		private class Octree
		{
			private int _maxColorBits;
			private int _leafCount;
			private Node[] _reducible;
			private Node _root;

			public Octree(int maxColorBits)
			{
				_maxColorBits = maxColorBits;
				_reducible = new Node[maxColorBits + 1];
				_root = NewNode(0);
			}

			private Node NewNode(int level)
			{
				Node node = new Node();
				node.Leaf = (level == _maxColorBits);
				if (node.Leaf)
				{
					_leafCount++;
				}
				else
				{
					node.NextReducible = _reducible[level];
					_reducible[level] = node;
				}
				return node;
			}

			/// <summary>
			/// Level n picks one of eight children from bit 7 - n of red, green and blue.
			/// </summary>
			private static unsafe int ChildIndex(GIFQuantizer.Color32* pixel, int level)
			{
				int shift = 7 - level;
				return (((pixel->Red >> shift) & 1) << 2) | (((pixel->Green >> shift) & 1) << 1) | ((pixel->Blue >> shift) & 1);
			}

			public unsafe void AddColor(GIFQuantizer.Color32* pixel)
			{
				Node node = _root;
				for (int level = 0; !node.Leaf; level++)
				{
					int index = ChildIndex(pixel, level);
					if (node.Children[index] == null)
						node.Children[index] = NewNode(level + 1);
					node = node.Children[index];
				}
				node.PixelCount++;
				node.Red += pixel->Red;
				node.Green += pixel->Green;
				node.Blue += pixel->Blue;
			}

			public unsafe int GetPaletteIndex(GIFQuantizer.Color32* pixel)
			{
				Node node = _root;
				for (int level = 0; !node.Leaf; level++)
					node = node.Children[ChildIndex(pixel, level)];
				return node.PaletteIndex;
			}

			/// <summary>
			/// Merges the children of the deepest reducible node into it, making it a leaf.
			/// </summary>
			private void Reduce()
			{
				int level = _maxColorBits - 1;
				while (level > 0 && _reducible[level] == null)
					level--;
				Node node = _reducible[level];
				_reducible[level] = node.NextReducible;

				int children = 0;
				for (int i = 0; i < 8; i++)
				{
					Node child = node.Children[i];
					if (child != null)
					{
						node.PixelCount += child.PixelCount;
						node.Red += child.Red;
						node.Green += child.Green;
						node.Blue += child.Blue;
						node.Children[i] = null;
						children++;
					}
				}
				node.Leaf = true;
				_leafCount -= children - 1;
			}

			public ArrayList Palletize(int colorCount)
			{
				while (_leafCount > colorCount)
					Reduce();
				ArrayList palette = new ArrayList(_leafCount);
				AddLeaves(_root, palette);
				return palette;
			}

			private void AddLeaves(Node node, ArrayList palette)
			{
				if (node.Leaf)
				{
					node.PaletteIndex = palette.Count;
					palette.Add(Color.FromArgb(node.Red / node.PixelCount, node.Green / node.PixelCount, node.Blue / node.PixelCount));
					return;
				}
				for (int i = 0; i < 8; i++)
				{
					if (node.Children[i] != null)
						AddLeaves(node.Children[i], palette);
				}
			}
		}
	}
}
