/*
 * Polls the XNA keyboard and four gamepads and turns the difference between the previous and
 * current poll into queries and queued input events. UpdateState shifts every current snapshot
 * into its last slot, records which keys were down, then polls again. Trigger and stick readings
 * are scaled to integers with hysteresis, so tiny movement does not count as change. The queries
 * and FillEventQueue only compare the two snapshots, so they belong between two UpdateState calls;
 * otherwise a press or release can be missed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Phase.NET.Modules;
using TELNEREX.Core.Interfaces;
namespace TELNEREX.Core {
	public class InputSys:IKeyboardSys,IGamePadSys {
		/// <summary>
		/// Each per-pad array has four slots indexed by player index 0 to 3; every public pad
		/// method checks that range and returns a neutral value outside it.
		/// </summary>
		GamePadState[] mLastState = new GamePadState[4];
		GamePadState[] mCurrentState = new GamePadState[4];
		KeyboardState mLastKeys;
		KeyboardState mCurrentKeys;
		/// <summary>
		/// Key down state from the previous poll, keyed by KeyCodes; UpdateState fills it for every
		/// defined KeyCodes value from 0 to 255, and the key edge checks index it directly.
		/// </summary>
		Dictionary<KeyCodes, bool> mLastPressed = new Dictionary<KeyCodes, bool>();
		#region Trigger and Stick Functions
		/// <summary>
		/// Triggers scaled from the 0..1 pad reading to whole numbers 0 to 10, kept for the last
		/// and current poll.
		/// </summary>
		int[] mLastLeftTrigger = new int[4];
		int[] mCurrentLeftTrigger = new int[4];
		int[] mLastRightTrigger = new int[4];
		int[] mCurrentRightTrigger = new int[4];
		/// <summary>
		/// Stick axes scaled from -1..1 to whole numbers -10 to 10, one X/Y pair per pad, for the
		/// last and current poll.
		/// </summary>
		Position2D<int>[] mLastLeftStick = new Position2D<int>[4];
		Position2D<int>[] mCurrentLeftStick = new Position2D<int>[4];
		Position2D<int>[] mLastRightStick = new Position2D<int>[4];
		Position2D<int>[] mCurrentRightStick = new Position2D<int>[4];
		#endregion
		PadDirection[] mLastDirection = new PadDirection[4];
		PadDirection[] mCurrentDirection = new PadDirection[4];
		#region IInputSys Properties
		/// <summary>
		/// Both views are this same object, so keyboard and gamepad users share one polling state.
		/// </summary>
		public IKeyboardSys KeyboardSys {
			get { return this; }
		}
		public IGamePadSys GamePadSys {
			get { return this; }
		}
		#endregion
		
		/// <summary>
		/// Takes an initial poll and zeroes the scaled trigger and stick values, so the hysteresis
		/// in UpdateState starts from rest.
		/// </summary>
		public InputSys() {
			for(int i = 0;i < 4;i++) {
				mCurrentState[i] = GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)i);
			}
			mCurrentKeys = Keyboard.GetState();
			for(int i = 0;i < 4;i++) {
				mCurrentLeftTrigger[i] = 0;
				mCurrentRightTrigger[i] = 0;
				mCurrentLeftStick[i] = new Position2D<int>(0,0);
				mCurrentRightStick[i] = new Position2D<int>(0,0);
			}
			// Shifts the initial poll into the last slots and polls again, so the first frame
			// compares two nearly simultaneous readings.
			UpdateState();
		}
		
		public void UpdateState() {
			#region Save current to last
			for(int i = 0;i < 4;i++) {
				mLastState[i] = mCurrentState[i];
				mLastDirection[i] = mCurrentDirection[i];
				mLastLeftTrigger[i] = mCurrentLeftTrigger[i];
				mLastRightTrigger[i] = mCurrentRightTrigger[i];
				mLastLeftStick[i] = mCurrentLeftStick[i];
				mLastRightStick[i] = mCurrentRightStick[i];
			}
			mLastKeys = mCurrentKeys;
			#endregion
			#region Check what keys where pressed and save it in mLastPressed
			// Enum.GetValues can yield a value once per name when names share it; writing the
			// dictionary by indexer keeps that harmless.
			foreach(int val in Enum.GetValues(typeof(KeyCodes))) {
				KeyCodes keys = (KeyCodes)val;
				// Values outside 0 to 255 are skipped because they are cast to XNA Keys; the key
				// query methods reject the same range, so they never look these up.
				if(val < 0 || val > 255)
					continue;
				// Read from mLastKeys, so this records the previous poll's state, not the one
				// about to be taken.
				mLastPressed[keys] = mLastKeys.IsKeyDown((Keys)keys);
			}
			#endregion
			for(int i = 0;i < 4;i++) {
				mCurrentState[i] = GamePad.GetState((Microsoft.Xna.Framework.PlayerIndex)i);
				//Crazy Break that prevents changing of the value when the changing is negligible
				#region Trigger updating
				float gamafloat;
				// Example: stored 3, raw 0.36 gives 3.6, a difference of 0.6, so 3 is kept; raw
				// 0.38 gives 3.8, a difference of 0.8, so it becomes Floor(4.3) = 4. This stops a
				// reading near a half step from flipping every frame.
				gamafloat = mCurrentState[i].Triggers.Left * 10;
				float difftrig;
				difftrig = mCurrentLeftTrigger[i] - gamafloat;
				if(Math.Abs(difftrig) >= 0.75f)
					mCurrentLeftTrigger[i] = (int)Math.Floor(gamafloat + 0.5f);
				gamafloat = mCurrentState[i].Triggers.Right * 10;
				difftrig = mCurrentRightTrigger[i] - gamafloat;
				if(Math.Abs(difftrig) >= 0.75f)
					mCurrentRightTrigger[i] = (int)Math.Floor(gamafloat + 0.5f);
				#endregion
				#region Stick Updating
				float diffstick;
				// Same scaling and threshold per axis; Floor(x + 0.5) rounds halves upward, so
				// -3.5 becomes -3 and 3.5 becomes 4.
				gamafloat = mCurrentState[i].ThumbSticks.Left.X * 10;
				diffstick = mCurrentLeftStick[i].X - gamafloat;
				if(Math.Abs(diffstick) >= 0.75f)
					mCurrentLeftStick[i].X = (int)Math.Floor(gamafloat + 0.5f);
				gamafloat = mCurrentState[i].ThumbSticks.Left.Y * 10;
				diffstick = mCurrentLeftStick[i].Y - gamafloat;
				if(Math.Abs(diffstick) >= 0.75f)
					mCurrentLeftStick[i].Y = (int)Math.Floor(gamafloat + 0.5f);
				
				gamafloat = mCurrentState[i].ThumbSticks.Right.X * 10;
				diffstick = mCurrentRightStick[i].X - gamafloat;
				if(Math.Abs(diffstick) >= 0.75f)
					mCurrentRightStick[i].X = (int)Math.Floor(gamafloat + 0.5f);
				gamafloat = mCurrentState[i].ThumbSticks.Right.Y * 10;
				diffstick = mCurrentRightStick[i].Y - gamafloat;
				if(Math.Abs(diffstick) >= 0.75f)
					mCurrentRightStick[i].Y = (int)Math.Floor(gamafloat + 0.5f);
				#endregion
				#region Direction Updating
				// Up is tested before Down and Left before Right, so if opposite buttons are
				// reported together, Up and Left win; diagonals need one vertical plus one
				// horizontal button.
				GamePadDPad dpad = mCurrentState[i].DPad;
				if(dpad.Up == ButtonState.Pressed) {
					if(dpad.Left == ButtonState.Pressed)
						mCurrentDirection[i] = PadDirection.UpLeft;
					else if(dpad.Right == ButtonState.Pressed)
						mCurrentDirection[i] = PadDirection.UpRight;
					else
						mCurrentDirection[i] = PadDirection.Up;
				} else if(dpad.Down == ButtonState.Pressed) {
					if(dpad.Left == ButtonState.Pressed)
						mCurrentDirection[i] = PadDirection.DownLeft;
					else if(dpad.Right == ButtonState.Pressed)
						mCurrentDirection[i] = PadDirection.DownRight;
					else
						mCurrentDirection[i] = PadDirection.Down;
				} else if(dpad.Left == ButtonState.Pressed) {
					mCurrentDirection[i] = PadDirection.Left;
				} else if(dpad.Right == ButtonState.Pressed) {
					mCurrentDirection[i] = PadDirection.Right;
				} else {
					mCurrentDirection[i] = PadDirection.None;
				}
				#endregion

			}
			mCurrentKeys = Keyboard.GetState();
		}
		
		#region Keyboard IInputSys implementation
		public bool IsKeyPressed(KeyCodes _key) {
			if((int)_key < 0 || (int)_key > 255)
				return false;
			return mCurrentKeys.IsKeyDown((Keys)_key);
		}
		/// <summary>
		/// A key counts as just pressed when mLastPressed says it was up in the previous poll and
		/// it is down now; WasKeyJustReleased is the mirror case.
		/// </summary>
		public bool WasKeyJustPressed(KeyCodes _key) {
			if((int)_key < 0 || (int)_key > 255)
				return false;
			if(!mLastPressed[_key] && mCurrentKeys.IsKeyDown((Keys)_key))
				return true;
			return false;
		}
		public bool WasKeyJustReleased(KeyCodes _key) {
			if((int)_key < 0 || (int)_key > 255)
				return false;
			if(mLastPressed[_key] && mCurrentKeys.IsKeyUp((Keys)_key))
				return true;
			return false;
		}
		#endregion
		#region GamePad IInputSys implementation
		public bool HasPadDirectionChanged(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			if(mLastDirection[_plrIndex] != mCurrentDirection[_plrIndex])
				return true;
			return false;
		}
		public PadDirection GetPadDirection(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return PadDirection.None;
			return mCurrentDirection[_plrIndex];
		}
		#endregion
		#region Button IGamePadSys implementation
		public bool IsButtonPressed(int _plrIndex,PadButton _button) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			GamePadState state = mCurrentState[_plrIndex];
			ButtonState buttonstate = GetButtonState(state,_button);
			return buttonstate == ButtonState.Pressed;
		}
		/// <summary>
		/// Edges come from reading the same button in the last and current snapshots; for a button
		/// GetButtonState does not map, both edge checks return false.
		/// </summary>
		public bool WasButtonJustPressed(int _plrIndex,PadButton _button) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			GamePadState state = mLastState[_plrIndex];
			ButtonState buttonstate = GetButtonState(state,_button);
			state = mCurrentState[_plrIndex];
			if(buttonstate != ButtonState.Pressed 
				&& GetButtonState(state,_button) == ButtonState.Pressed)
				return true;
			return false;
		}
		public bool WasButtonJustReleased(int _plrIndex,PadButton _button) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			GamePadState state = mLastState[_plrIndex];
			ButtonState buttonstate = GetButtonState(state,_button);
			state = mCurrentState[_plrIndex];
			if(buttonstate == ButtonState.Pressed 
				&& GetButtonState(state,_button) != ButtonState.Pressed)
				return true;
			return false;
		}
		ButtonState GetButtonState(GamePadState _state,PadButton _button) {
			switch(_button) {
				case PadButton.A: {
					return _state.Buttons.A;
				}
				case PadButton.B: {
					return _state.Buttons.B;
				}
				case PadButton.X: {
					return _state.Buttons.X;
				}
				case PadButton.Y: {
					return _state.Buttons.Y;
				}
				case PadButton.LeftShoulder: {
					return _state.Buttons.LeftShoulder;
				}
				case PadButton.RightShoulder: {
					return _state.Buttons.RightShoulder;
				}
				case PadButton.LeftStick: {
					return _state.Buttons.LeftStick;
				}
				case PadButton.RightStick: {
					return _state.Buttons.RightStick;
				}
				case PadButton.Back: {
					return _state.Buttons.Back;
				}
				case PadButton.Start: {
					return _state.Buttons.Start;
				}
			}
			// Any PadButton without a case reads as released, so it never reports a press or an
			// edge.
			return ButtonState.Released;
		}
		#endregion
		#region Trigger and Stick IInputSys implementation
		/// <summary>
		/// The Real variants return the raw XNA value of the current poll, without scaling or
		/// hysteresis; the int variants return the smoothed 0 to 10 value.
		/// </summary>
		public float GetLeftTriggerReal(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return 0;
			return mCurrentState[_plrIndex].Triggers.Left;
		}
		public int GetLeftTrigger(int _plrIndex){
			if(_plrIndex < 0 || _plrIndex > 3)
				return 0;
			return mCurrentLeftTrigger[_plrIndex];
		}
		public bool HasLeftTriggerChanged(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			// Compares the smoothed integers, so change is reported only when the hysteresis in
			// UpdateState let the stored value move.
			return mCurrentLeftTrigger[_plrIndex] != (mLastLeftTrigger[_plrIndex]);
		}
		public float GetRightTriggerReal(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return 0;
			return mCurrentState[_plrIndex].Triggers.Right;
		}
		public int GetRightTrigger(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return 0;
			return mCurrentRightTrigger[_plrIndex];
		}
		public bool HasRightTriggerChanged(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			return mCurrentRightTrigger[_plrIndex] != (mLastRightTrigger[_plrIndex]);
		}
		public Position2D<float> GetLeftStickReal(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return new Position2D<float>(0,0);
			return new Position2D<float>(
				mCurrentState[_plrIndex].ThumbSticks.Left.X,
				mCurrentState[_plrIndex].ThumbSticks.Left.Y
			);
		}
		public Position2D<int> GetLeftStick(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return new Position2D<int>(0,0);
			return mCurrentLeftStick[_plrIndex];
		}
		public bool HasLeftStickChanged(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			if(mCurrentLeftStick[_plrIndex].X != mLastLeftStick[_plrIndex].X
			   || mCurrentLeftStick[_plrIndex].Y != mLastLeftStick[_plrIndex].Y)
				return true;
			return false;
		}
		public Position2D<float> GetRightStickReal(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return new Position2D<float>(0,0);
			return new Position2D<float>(
				mCurrentState[_plrIndex].ThumbSticks.Right.X,
				mCurrentState[_plrIndex].ThumbSticks.Right.Y
			);
		}
		public Position2D<int> GetRightStick(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return new Position2D<int>(0,0);
			return mCurrentRightStick[_plrIndex];
		}
		public bool HasRightStickChanged(int _plrIndex) {
			if(_plrIndex < 0 || _plrIndex > 3)
				return false;
			if(mCurrentRightStick[_plrIndex].X != mLastRightStick[_plrIndex].X
			   || mCurrentRightStick[_plrIndex].Y != mLastRightStick[_plrIndex].Y)
				return true;
			return false;
		}		
		#endregion
		/// <summary>
		/// Turns the edges between the last and current poll into events; running it twice between
		/// UpdateState calls adds the same events twice.
		/// </summary>
		public void FillEventQueue(EventQueue _eventQueue){
			//Keys (once per value: KeyCodes names some keys twice, e.g. LControl and ControlL)
			foreach(int val in new SortedSet<int>((int[])Enum.GetValues(typeof(KeyCodes)))) {
				KeyCodes keys = (KeyCodes)val;
				if(val < 0 || val > 255)
					continue;
				EventBase ev = null;
				// A key cannot be both just pressed and just released in one poll, so at most one
				// event per key is added.
				if(WasKeyJustPressed(keys))
					ev = new KeyDownEvent(keys);
				else if(WasKeyJustReleased(keys))
					ev = new KeyUpEvent(keys);
				if(ev != null)
					_eventQueue.Add(ev);
			}
			// All events for one pad are added before the next pad's, so the queue holds keys
			// first, then pads 0 to 3 in turn.
			for(int i = 0;i < 4;i++) {
				//PadButtons
				foreach(PadButton button in Enum.GetValues(typeof(PadButton))) {
					EventBase ev = null;
					if(WasButtonJustPressed(i,button))
						ev = new PadButtonDownEvent(i,button);
					else if(WasButtonJustReleased(i,button))
						ev = new PadButtonUpEvent(i,button);
					if(ev != null)
						_eventQueue.Add(ev);
				}
				//PadDirections
				if(HasPadDirectionChanged(i)) {
					_eventQueue.Add(new PadDirectionChangedEvent(i,GetPadDirection(i)));
				}
				//Triggers and sticks
				if(HasLeftTriggerChanged(i)) {
					_eventQueue.Add(new PadLeftTriggerEvent(i,GetLeftTrigger(i)));
				}
				if(HasRightTriggerChanged(i)) {
					_eventQueue.Add(new PadRightTriggerEvent(i,GetRightTrigger(i)));
				}
				if(HasLeftStickChanged(i)) {
					_eventQueue.Add(new PadLeftStickEvent(i,GetLeftStick(i)));
				}
				if(HasRightStickChanged(i)) {
					_eventQueue.Add(new PadRightStickEvent(i,GetRightStick(i)));
				}
			}
		}
	}
}
