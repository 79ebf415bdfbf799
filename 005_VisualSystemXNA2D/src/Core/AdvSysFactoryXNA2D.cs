/*
 * Creates the XNA 2D variants of the kernel systems and is registered as the shared factory
 * instance. Initialize must be called exactly once; a second call throws.
 * CreateVisualManagerContext narrows the generic graphics system, object manager and GUI manager
 * to their concrete types. GetEffectTypes scans this assembly by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using ObneZa.Defines;
using ObneZa.effect;
using ObneZa.FxSystem;
using ObneZa.Interfaces;
using ObneZa.libfunc;
using ObneZa.res;
using ObneZa.Visual;

namespace VisualSystemXNA2D.Core
{
    /// <summary>
    /// Übernimmt die Erzeugung der 2D-Klassen für die einzelnen Kernelsysteme
    /// für Darstellung, als Modul etc.
    /// </summary>
    public class AdvSysFactoryXNA2D : AdvSysFactory
    {
        public static void Initialize()
        {
            // The instance is held in the inherited mInstance field, so only one factory of any
            // kind can be set.
            if (mInstance == null)
                mInstance = new AdvSysFactoryXNA2D();
            else
                throw new ApplicationException("Already initialized.");
        }

        public override VisualManagerContext CreateVisualManagerContext(IGfxSys _gfxsys, ISoundManager _sndmgr, UnifiedGameResourceManager _reman,
                                                              TextIDManager _texid, TextManager _txtmanager, IObjectMgr _objmgr, TextLineManager _txtlinemgr,
                                                              EffectManager _fxmgr, Director _director, object _guimgr)
        {
            // The three `as` casts give null instead of throwing when an argument has another
            // runtime type.
            return new VisualManagerContextXNA2D(_gfxsys as TELNEREX.Core.GfxSys, _sndmgr, _reman, _texid, _txtmanager, _objmgr as TELNEREX.Core.ObjectMgr, _txtlinemgr, _fxmgr, _director, _guimgr as GUIManager);
        }

        public override Type[] GetEffectTypes()
        {
            Assembly ass = Assembly.GetExecutingAssembly();

            List<Type> types = new List<Type>();

            Type[] assTypes = ass.GetTypes();

            // Effect subclasses and subclasses of its nested OverridableParameters type go into
            // one array, in the order GetTypes returns them.
            foreach (Type type in assTypes)
            {
                if ((type.IsClass == true) && (type.IsSubclassOf(typeof(ObneZa.FxSystem.Effect)) == true))
                    types.Add(type);

                if ((type.IsClass == true) && (type.IsSubclassOf(typeof(ObneZa.FxSystem.Effect.OverridableParameters)) == true))
                    types.Add(type);
            }
            return types.ToArray();
        }
    }
}
