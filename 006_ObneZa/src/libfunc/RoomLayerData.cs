/*
 * Stores the list of parallax background layers for a room and moves it to and from XML files with
 * XmlSerializer. Each LayerObject names a resource, a position and a depth factor.
 * ComputeParallaxPos turns these, together with the screen, image and scroll sizes, into a draw
 * position. Load and Save both log failures: Load then either rethrows or returns null, and Save
 * returns false. Test round-trips sample data through a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using Phase.NET.Modules;
using System.IO;
using Phase.NET.Base;

using ObneZa.res;


namespace ObneZa.libfunc
{
    /// <summary>
    /// A data class that stores information about the scrolling background layers of a room.
    /// </summary>
    [Serializable]
    public class RoomLayerData
    {
        [Serializable]
        public class LayerObject
        {
            public string mResourceToken;

            public Position2D<float> mPosition;

            /// <summary>
            /// Scales how much of the scroll offset the layer follows: 1 keeps x fixed against
            /// scrolling on the WinForms path, and 0 shifts it by the full scroll position.
            /// </summary>
            public float mDepthFactor = 1.0f;

            public LayerObject()
            {
            }

            public override string ToString()
            {
 	            return mResourceToken;
            }

            public void ComputeParallaxPos(bool _winforms, float _imgwidth, float _imgheigth, float _screenwidth, float _screenheight, float _backgroundwidth, float _scrollPos, out float x, out float y)
            {
                x = mPosition.X;
                // A coordinate equal to SNAP means computed placement: with background 2000,
                // screen 800, image 400 and depth 0.5, splitDiff is 1200 and x = 1600 - 600 + 1200
                // = 2200.
                if (mPosition.X == RoomLayerData.SNAP)
                {
                    float splitDiff = _backgroundwidth - _screenwidth;
                    x = (_backgroundwidth - _imgwidth) - splitDiff * mDepthFactor + splitDiff;
                }

                // Outside WinForms the scroll position is subtracted once more before the depth
                // term below; with x 2200, scroll 100 and depth 0.5, the result is 2050 here
                // versus 2150 for WinForms.
                if (!_winforms)
                {
                    x = x - _scrollPos;
                }
                x = x - _scrollPos + (_scrollPos * mDepthFactor);


                if (mPosition.Y == RoomLayerData.SNAP)
                {
                    // A snapped y aligns the image's bottom edge with the bottom of the screen,
                    // for example screen 600 and image 150 give y = 450.
                    y = _screenheight - _imgheigth;
                }
                else
                {
                    y = mPosition.Y;
                }
            }

        }

        /// <summary>
        /// Sentinel coordinate value that ComputeParallaxPos checks for both X and Y.
        /// </summary>
        public const float SNAP = 99999;

        public List<LayerObject> LayerObjects = new List<LayerObject>();


        public RoomLayerData()
        {
        }

        public static RoomLayerData Load(string _fileName, bool _throw)
        {
            try
            {
                byte[] tExternalFileBytes = File.ReadAllBytes(_fileName);
                // The raw file bytes are handed to ResourceManager.GetStreamReader, and the stream
                // it returns is parsed as XML.
                System.IO.Stream tInternalResourceStream = ResourceManager.GetStreamReader(tExternalFileBytes);
                
                Stream xmlInstream = tInternalResourceStream;
                XmlReader xmlreader;
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                xmlreader = XmlReader.Create(xmlInstream, xmlReaderSettings);
                XmlSerializer dataserializer = CreateSerializer();

                RoomLayerData deserialized_data = (RoomLayerData)dataserializer.Deserialize(xmlreader);
                xmlreader.Close();
                return deserialized_data;
            }
            catch (Exception _ex)
            {
                BLLog.DefaultLogsys.LogError("Error loading <" + _fileName + ">: " + _ex.Message);
                // Every failure, including a missing file or malformed XML, is logged first; the
                // caller then chooses between an exception and a null result.
                if (_throw)
                {
                    throw _ex;
                }
                return null;
            }
        }

        private static XmlSerializer CreateSerializer()
        {
            // LayerObject is passed as an extra known type to the serializer that both Load and
            // Save use.
            return new XmlSerializer(typeof(RoomLayerData), new Type[] { typeof(LayerObject) });
        }

        public bool Save(string _fileName)
        {
            try
            {
                // open file
                XmlWriterSettings tSettings = new XmlWriterSettings();
                tSettings.OmitXmlDeclaration = true; // no declaration <?xml version = "1.0" encoding = "UTF-8"?>
                // Newline characters in text are written as character entities so that they
                // survive a later read.
                tSettings.NewLineHandling = NewLineHandling.Entitize;
                tSettings.Indent = true;

                XmlWriter xmlwriter = XmlWriter.Create(_fileName, tSettings);

                XmlSerializer dataserializer = CreateSerializer();
                dataserializer.Serialize(xmlwriter, this);
                xmlwriter.Close();

                return true;
            }
            catch (Exception _ex)
            {
                BLLog.DefaultLogsys.LogError("Error saving <" + _fileName + ">: " + _ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Only checks that the saved file loads back as non-null; the layer contents are not
        /// compared.
        /// </summary>
        public static void Test()
        {
            RoomLayerData tTestObj = new RoomLayerData();

            tTestObj.LayerObjects.Add(new LayerObject());
            tTestObj.LayerObjects[0].mDepthFactor = 0.3f;
            tTestObj.LayerObjects[0].mPosition = new Position2D<float>(3, 4);
            tTestObj.LayerObjects[0].mResourceToken = "RES_TEST";

            tTestObj.LayerObjects.Add(new LayerObject());
            tTestObj.LayerObjects[1].mDepthFactor = 0.6f;
            tTestObj.LayerObjects[1].mPosition = new Position2D<float>(4, 3);
            tTestObj.LayerObjects[1].mResourceToken = "RES_TEST2";

            string tTempFile = Path.GetTempFileName();

            tTestObj.Save(tTempFile);

            tTestObj = RoomLayerData.Load(tTempFile, false);
            if (tTestObj == null)
            {
                // error - but reported by the function already...
                BLLog.DefaultLogsys.LogError("RoomLayerData test aborted");
                return;
            }

            BLLog.DefaultLogsys.LogWarning("RoomLayerData test succeeded. Filename: " + tTempFile);
        }
    }
}
