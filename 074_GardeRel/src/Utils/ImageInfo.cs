/*
 * Pairs an image key with its index as public fields.
 */
using System;

namespace GardeRel.Utils
{
	public class ImageInfo
	{
		public string Key;
		public int Index;
	}
}
