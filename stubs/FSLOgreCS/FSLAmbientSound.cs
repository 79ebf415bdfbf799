// Stand-in for FSLOgreCS.FSLAmbientSound (a FreeSL sound without position): plays nothing, like any FSLSoundObject.
namespace FSLOgreCS {
	public class FSLAmbientSound : FSLSoundObject {
		internal FSLAmbientSound(string _name) : base(_name) {
		}
	}
}
