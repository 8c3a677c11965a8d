/*
 * Page choices for showing a picture; marked obsolete, so any use draws a compiler warning.
 */
using System;

namespace BELVIVAN.Report {
	[Obsolete]
	public enum PictureShowEnum {
		NoPages = 0,
		AllPages,
		FirstPage,
		AllButFirstPage
	}
}
