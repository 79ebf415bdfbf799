namespace GameClient.Properties
{
	// Settings
	// ====================================================================
	// Where the game finds its data, relative to the folder of GameClient.exe (bin/ beside data/).
	internal class Settings
	{
		public string DATA_PATH { get { return "../data"; } }
		public string EPISODE_PATH { get { return "../data/episode"; } }
		public string FONT_PATH { get { return "../data/fonts"; } }

		// resource tokens of the three standard fonts (resmainindex.xml)
		public string FONT_STANDARD { get { return "FONT_STANDARD"; } }
		public string FONT_GUI { get { return "FONT_GUI"; } }
		public string FONT_BIG { get { return "FONT_BIG"; } }

		// files of an episode folder
		public string RES_TYPES_FILENAME { get { return "types.xml"; } }
		public string RES_ADVSYS_FILENAME { get { return "advsys.xml"; } }
		public string RES_WORLD_FILENAME { get { return "world.xml"; } }
	}
}
