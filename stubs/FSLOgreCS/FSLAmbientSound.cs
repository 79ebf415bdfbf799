// Stand-in for FSLOgreCS.FSLAmbientSound (a FreeSL sound without position): plays nothing, like any FSLSoundObject.
namespace FSLOgreCS {
	public class FSLAmbientSound : FSLSoundObject {
		internal FSLAmbientSound(string _soundFile, string _name, bool _loop) : base(_soundFile, _name, _loop) {
		}
	}
}
