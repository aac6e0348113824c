using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* IContentImageFlipper */
	/* ------------------------------------ */
	/// <summary>
	/// A content page with a photo gallery whose options the image popup menu changes.
	/// </summary>
	public interface IContentImageFlipper
	{
		/// <summary>
		/// Starts or stops the photo slide show.
		/// </summary>
		void ToggleAutoScroll();

		/// <summary>
		/// Shows or hides the photo captions.
		/// </summary>
		void ToggleImageCaption();

		/// <summary>
		/// Cycles the photo size (small, medium, large).
		/// </summary>
		void ToogleImageSize();
	}
}
