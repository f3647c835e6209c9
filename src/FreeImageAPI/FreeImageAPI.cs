
namespace FreeImageAPI
{
	#region Enumerations

	/// <summary>
	/// <para>The image formats; FIF_UNKNOWN when a format is not known.</para>
	/// </summary>
	public enum FREE_IMAGE_FORMAT
	{
		FIF_UNKNOWN = -1,
		FIF_BMP = 0,
		FIF_ICO = 1,
		FIF_JPEG = 2,
		FIF_PNG = 13,
		FIF_TIFF = 18,
		FIF_GIF = 25
	}

	/// <summary>
	/// <para>Tone mapping operators.</para>
	/// </summary>
	public enum FREE_IMAGE_TMO // tone mapping operators
	{
		/// <summary>
		/// The numbers are explicit, so reordering members keeps each value; changing a number
		/// changes which operator is selected.
		/// </summary>
		FITMO_DRAGO03 = 0,
		FITMO_REINHARD05 = 1,
		FITMO_FATTAL02 = 2
	};


	/// <summary>
	/// <para>Image color quantizers</para>
	/// </summary>
	public enum FREE_IMAGE_QUANTIZE
	{
		/// <summary>
		/// The values are explicit as above; FIQ_WUQUANT is 0 and so is also this enum's default
		/// value.
		/// </summary>
		FIQ_WUQUANT = 0,
		FIQ_NNQUANT = 1  // neural-net quantization algorithm
	}

	/// <summary>
	/// <para>The flags in the ICC header are defined as follows: </para>
	/// </summary>
	public enum ICCFlags
	{
		/// <summary>
		/// Default flags.
		/// </summary>
		FIICC_DEFAULT = 0x00,
		/// <summary>
		/// The ICC profile describes CMYK color data.
		/// </summary>
		FIICC_COLOR_IS_CMYK = 0x01
	}

	#endregion Enumerations

	#region Delegates

	/// <summary>
	/// <para>Handler function for displaying error messages.</para>
	/// </summary>
	/// <remarks>
	/// The format contains the faulty image format and msg the error message.
	/// </remarks>
	public delegate void FreeImage_OutputMessageFunction(FREE_IMAGE_FORMAT format, string msg);

	#endregion Delegates
}
