/*
 * Deferred command that, when executed, passes a text token and a delay to ShowInfoWindow on the
 * command executive.
 */
namespace ObneZa.comexec
{
public class AdvSysComExecShowInfoWindow : AdvSysComExecObj
{
	public string mTextToken;
	public float mDelay;

	public AdvSysComExecShowInfoWindow( string _textToken, float _delay )
	{
		mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowInfoWindow;
		mTextToken = _textToken;
		mDelay = _delay;
	}

	public override void Execute()
	{
		mComExecReference.ShowInfoWindow( mTextToken, mDelay );
	}
}
}
