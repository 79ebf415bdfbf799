/*
 * Prepares an explosion command. The constructor folds a position token and x, y, z coordinates
 * into a new TokenPosition. Execute passes that position, the explosion type string and the
 * originating object to CreateExplosion.
 */
using System.Xml.Serialization;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.AI;
using ObneZa.midenor;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.misc;

namespace ObneZa.comexec
{
	public class AdvSysComExecObjectCreateExplosion : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private string mExplosionType;
        private TokenPosition mPosition;
		private AdvObject mOriginator;
		
		public AdvSysComExecObjectCreateExplosion(string _postoken, int _xpos, int _ypos, int _zpos, string _mexplotype, AdvObject _originator)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.CreateExplosion;
            this.mExplosionType = _mexplotype;
            // The position is built once here, so every Execute call on this command reuses the
            // same TokenPosition instance.
            this.mPosition = new TokenPosition(_postoken, _xpos, _ypos, _zpos);
			this.mOriginator = _originator;
		}

        public override void Execute()
        {
			this.mComExecReference.CreateExplosion(this.mPosition, this.mExplosionType, this.mOriginator);
        }
    }
}
