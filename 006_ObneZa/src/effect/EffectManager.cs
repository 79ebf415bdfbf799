/*
 * Runs effect objects and turns named game events into player feedback. Effect objects can be
 * executed at once, or queued and later run in arrival order by ExecuteQueue; ShutDown discards
 * whatever is still queued. PlaySimpleEffect maps an EffectSpecification to a message line token,
 * a named effect on the current player's figure, both, or a speech bubble over that figure. All of
 * these go through the command executive passed in.
 */
using System.Collections.Generic;
using ObneZa.comexec;
using ObneZa.FxSystem;

namespace ObneZa.effect
{
	public class EffectManager
	{
		public enum EffectSpecification
		{
			DoNothing = 0,
			OutOfAmmunitionWhileFiring = 1,
			PressedTriggerButNoAmmunitionLeft = 2,
			NoWeaponEquipped = 3,
			PlayerEquippedWeapon = 4,
			PlayerEquippedRustung = 5,
			PlayerEquippedSkill = 6,
			WeaponProjectileFired = 7,
			EquippedWeaponAmmunitionAdded = 8,
			FangerActivated = 9,
			QuestStarted = 10,
			QuestSolved = 11,
			SearchboxStarted = 12,
			SearchboxInterrupted = 13,
			SearchboxEndedSuccess = 14,
			SearchboxEndedFailure = 15,
			CombineTryFailed = 16,
			CombineSuccesful = 17,
			WeaponSwitched = 18,
			Item_Buy_WithMoney = 19,
			Skill_NoPointsLeft = 20,
			Skill_CoolDownRunning = 21,
			SKill_LevelUP = 22,
			SkillSwitched = 23,
			SKill_Use_EmergencyHeal = 24,
			Skill_Use_Shockwave = 25,
			Skill_Use_EffectSleep = 26,
			Skill_NotEquipped = 27,
			Skill_CannotUsePassive = 28
		}

		public enum EffectType
		{
			Invalid = 0,
			ScreenScrollText = 1
		}

		/// <summary>
		/// First in, first out; filled by QueueAddObject and emptied only by ExecuteQueue or by
		/// ShutDown.
		/// </summary>
		protected Queue<EffectObject>		mExecutionQueue;

		public EffectManager()
		{
			mExecutionQueue = new Queue<EffectObject>();
		}

		public void StartUp()
		{

		}

		public void ShutDown()
		{
			// Queued objects are dropped without being executed.
			mExecutionQueue.Clear();
		}

		public void ExecuteObject(EffectObject _obj)
		{
			// Runs the object at once and leaves the queue untouched.
			_obj.Execute();
		}

		public void ExecuteQueue()
		{
			// Count is checked on each pass, so objects queued while an Execute runs are also
			// executed in this same call; the loop ends only when the queue is empty.
			while (mExecutionQueue.Count > 0)
			{
				mExecutionQueue.Dequeue().Execute();
			}
		}

		public void QueueAddObject(EffectObject _obj)
		{
			mExecutionQueue.Enqueue(_obj);
		}

		public void PlaySimpleEffect(AdvSysCommandExecutive _comexec, EffectSpecification _fxspec)
		{
			switch (_fxspec)
			{
				// Most cases only show a message line by token through the command executive's
				// library.
				case EffectSpecification.OutOfAmmunitionWhileFiring:
					_comexec.ComExLib.ShowMessageLineToken("MSG_OUT_OF_AMMO");
					break;

				case EffectSpecification.PressedTriggerButNoAmmunitionLeft:
					_comexec.ComExLib.ShowMessageLineToken("MSG_NO_AMMO_LEFT");
					break;

				case EffectSpecification.NoWeaponEquipped:
					_comexec.ComExLib.ShowMessageLineToken("MSG_NO_WEAPON_EQUIPPED");
					break;

				case EffectSpecification.PlayerEquippedWeapon:
					_comexec.ComExLib.ShowMessageLineToken("MSG_WEAPON_EQUIPPED");
					break;

				case EffectSpecification.PlayerEquippedRustung:
					_comexec.ComExLib.ShowMessageLineToken("MSG_RUSTUNG_EQUIPPED");
					break;

				case EffectSpecification.EquippedWeaponAmmunitionAdded:
					_comexec.ComExLib.ShowMessageLineToken("MSG_EQUIPPEDAMMOADDED");
					break;

				case EffectSpecification.FangerActivated:
					_comexec.ComExLib.ShowMessageLineToken("MSG_FANGERACTIVATED");
					break;

				case EffectSpecification.QuestStarted:
					_comexec.ComExLib.ShowMessageLineToken("MSG_QUESTSTARTED");
					break;

				case EffectSpecification.QuestSolved:
					_comexec.ComExLib.ShowMessageLineToken("MSG_QUESTSOLVED");
					break;

				case EffectSpecification.WeaponSwitched:
					_comexec.ComExLib.ShowMessageLineToken("MSG_WEAPONSWITCHED");
					break;

				case EffectSpecification.SearchboxStarted:
					_comexec.ComExLib.ShowMessageLineToken("MSG_SEARCHBOX_STARTED");
					break;

				case EffectSpecification.SearchboxInterrupted:
					_comexec.ComExLib.ShowMessageLineToken("MSG_SEARCHBOX_INTERRUPTED");
					break;

				case EffectSpecification.SearchboxEndedFailure:
				{
					// Both searchbox end cases attach a bubble to the current player's figure
					// token, show it for 2.5 with a 0.5 fade-out, and queue it under its own name
					// with the director of the default visual context.
					FxSpeechBubble failureBubble = new FxSpeechBubble();
					failureBubble.Position.ObjectAttachToken = _comexec.AdvWorld.ActualPlayer.Figur.Token;
					failureBubble.TextToken = "MSG_SEARCHBOX_FAILURE";
					failureBubble.TimeOut = 2.5f;
					failureBubble.FadeOutLength = 0.5f;
					_comexec.AdvWorld.VisDefaultContextRef.Director.QueueEffect(failureBubble, "SearchBoxEndFailureBubble");
					break;
				}

				case EffectSpecification.SearchboxEndedSuccess:
				{
					FxSpeechBubble successBubble = new FxSpeechBubble();
					successBubble.Position.ObjectAttachToken = _comexec.AdvWorld.ActualPlayer.Figur.Token;
					successBubble.TextToken = "MSG_SEARCHBOX_SUCCESS";
					successBubble.TimeOut = 2.5f;
					successBubble.FadeOutLength = 0.5f;
					_comexec.AdvWorld.VisDefaultContextRef.Director.QueueEffect(successBubble, "SearchBoxEndSuccessBubble");
					break;
				}

				case EffectSpecification.CombineTryFailed:
					_comexec.ComExLib.ShowMessageLineToken("MSG_COMBINE_FAILED");
					break;

				case EffectSpecification.CombineSuccesful:
					_comexec.ComExLib.ShowMessageLineToken("MSG_COMBINE_SUCCESFUL");
					break;

				// Shows the message and also plays a sound effect on the player's figure; the
				// cooldown case below plays only the sound.
				case EffectSpecification.Skill_NoPointsLeft:
					_comexec.ComExLib.ShowMessageLineToken("MSG_SKILL_NOPOINTSLEFT");
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("SoundFX_Skill_NoPointsLeft");
					break;

				case EffectSpecification.Skill_CoolDownRunning:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("SoundFX_Skill_CoolDownNotReady");
					break;

				case EffectSpecification.SKill_LevelUP:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("Skill_LevelUp");
					break;

				case EffectSpecification.Item_Buy_WithMoney:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("Item_Buy_WithMoney");
					break;

				case EffectSpecification.SKill_Use_EmergencyHeal:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("Skill_Use_EmergencyHeal");
					break;

				case EffectSpecification.SkillSwitched:
					_comexec.ComExLib.ShowMessageLineToken("MSG_SKILLSWITCHED");
					break;

				case EffectSpecification.Skill_Use_Shockwave:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("Skill_Use_Shockwave");
					break;

				// The last two cases play the same beep before their message.
				case EffectSpecification.Skill_NotEquipped:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("SoundFX_Skill_NegativeBeep");
					_comexec.ComExLib.ShowMessageLineToken("MSG_SKILL_NOTEQUIPED");
					break;

				case EffectSpecification.Skill_CannotUsePassive:
					_comexec.AdvWorld.ActualPlayer.Figur.PlayEffect("SoundFX_Skill_NegativeBeep");
					_comexec.ComExLib.ShowMessageLineToken("MSG_SKILL_CANNOTUSEPASSIVE");
					break;

				// DoNothing, PlayerEquippedSkill, WeaponProjectileFired and Skill_Use_EffectSleep
				// have no case and produce nothing.
				default:
					break;
			}
		}
	}
}
