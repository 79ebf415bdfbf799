using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.libfunc;

namespace ObneZa.misc
{
    /// <summary>
    /// Holds the drop lists of the world (loot of monsters, search boxes, spawn generators ...) by their token
    /// and creates the objects of a drop list.
    /// </summary>
    public class DropManager
    {
        /// <summary>
        /// kind of object a BlueprintObject of a drop list stands for
        /// </summary>
        public enum BlueprintObjectType
        {
            Base,
            Item,
            AdvObj,
            NPC
        }

        private AdvWorld mAdvWorld;
        private Dictionary<string, DropList> mDropLists;

        public DropManager()
        {
            mAdvWorld = null;
            mDropLists = new Dictionary<string, DropList>();
        }

        public void Startup(AdvWorld _world)
        {
            mAdvWorld = _world;
            // Clears all lists, so DropList_LoadAllLists must run after Startup.
            mDropLists.Clear();
        }

        public void ShutDown()
        {
            mDropLists.Clear();
            mAdvWorld = null;
        }

        /// <summary>
        /// Loads all drop lists of an XML file and registers them by their token
        /// </summary>
        /// <param name="_filename">XML file holding a list of DropList</param>
        public void DropList_LoadAllLists(string _filename)
        {
            List<DropList> lists;

            // The extra types let the serializer read these subclasses inside
            // List<BlueprintObject>. A blueprint class not listed here cannot be loaded.
            XmlSerializer serializer = new XmlSerializer(typeof(List<DropList>),
                new Type[] { typeof(BlueprintObjectItem), typeof(BlueprintObjectAdvObj), typeof(BlueprintObjectNPC) });
            using (XmlReader reader = XmlReader.Create(_filename))
            {
                lists = (List<DropList>)serializer.Deserialize(reader);
            }

            foreach (DropList list in lists)
            {
                // Lists are not cleared between loads, so a token in a later file replaces the
                // earlier list. Lists without a token keep "not-set" and replace one another.
                if (mDropLists.ContainsKey(list.Token))
                    BLLog.Warning("DropManager: droplist <" + list.Token + "> registered twice, the last one is used");
                mDropLists[list.Token] = list;
            }
        }

        /// <summary>
        /// Returns the drop list of a token or null if there is none
        /// </summary>
        public DropList DropList_Get(string _token)
        {
            DropList list;
            // The null check avoids the ArgumentNullException a Dictionary throws for a null key.
            if (_token == null || !mDropLists.TryGetValue(_token, out list))
                return null;
            return list;
        }

        public bool DropList_CheckTokenRegistered(string _token)
        {
            return _token != null && mDropLists.ContainsKey(_token);
        }

        /// <summary>
        /// Creates the objects of a drop list, chosen as the list's DropSelection says, at a position
        /// </summary>
        /// <param name="_droplisttoken">token of the drop list</param>
        /// <param name="_creator">object that drops (monster, search box, spawn generator ...)</param>
        /// <param name="_tokenpos">where the objects are created</param>
        /// <param name="_placeonground">items are laid on the ground at the position</param>
        public void Drop_GenerateListObjects(string _droplisttoken, AdvObject _creator, TokenPosition _tokenpos, bool _placeonground)
        {
            DropList list = DropList_Get(_droplisttoken);
            if (list == null)
            {
                BLLog.Error("DropManager: droplist <" + _droplisttoken + "> not registered");
                return;
            }
            // Returns before GetRandomObject or GetPriorityRandomObject would index an empty list.
            if (list.mDropList.Count == 0)
                return;

            switch (list.DropSelectionValue)
            {
                // WholeList ignores DropCount. The counted modes draw DropCount times, repeats are
                // possible, and a count of 0 or below drops nothing.
                case DropList.DropSelection.WholeList:
                    foreach (BlueprintObject bpo in list.mDropList)
                        Drop_GenerateObject(bpo, _creator, _tokenpos, _placeonground);
                    break;
                case DropList.DropSelection.CountFreeRandom:
                    for (int i = 0; i < list.DropCount; i++)
                        Drop_GenerateObject(list.GetRandomObject(), _creator, _tokenpos, _placeonground);
                    break;
                case DropList.DropSelection.CountPriorityRandom:
                    for (int i = 0; i < list.DropCount; i++)
                        Drop_GenerateObject(list.GetPriorityRandomObject(), _creator, _tokenpos, _placeonground);
                    break;
                default:
                    // Nothing; External: the drop is chosen outside of the list
                    break;
            }
        }

        private void Drop_GenerateObject(BlueprintObject _bpo, AdvObject _creator, TokenPosition _tokenpos, bool _placeonground)
        {
            // Needs Startup first, since mAdvWorld is null before it and after ShutDown. Base and
            // AdvObj both go to SpawnAdvObject.
            switch (_bpo.mBlueprintObjectType)
            {
                case BlueprintObjectType.Item:
                    // The cast throws InvalidCastException if a blueprint of type Item is not a
                    // BlueprintObjectItem.
                    mAdvWorld.ComExec.SpawnItem(_bpo.mObjectTemplateToken, ((BlueprintObjectItem)_bpo).mItemTypeValue,
                        _creator, _tokenpos, _placeonground, true);
                    break;
                case BlueprintObjectType.NPC:
                    mAdvWorld.ComExec.SpawnNPC(_bpo.mObjectTemplateToken, _creator, _tokenpos);
                    break;
                default:
                    mAdvWorld.ComExec.SpawnAdvObject(_bpo.mObjectTemplateToken, _creator, _tokenpos, true, true);
                    break;
            }
        }
    }
}
