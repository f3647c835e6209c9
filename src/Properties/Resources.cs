namespace MainExe.Properties
{
	using System.Drawing;
	using System.Resources;

	/// <summary>
	/// The program's own resources (Properties/Resources.resx).
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("MainExe.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>The transport keys of the player.</summary>
		internal static Bitmap keys
		{
			get { return (Bitmap)ResourceManager.GetObject("keys"); }
		}
	}
}
