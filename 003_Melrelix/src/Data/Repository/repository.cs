/*
 * Parses the game's XML configuration into plain objects. AppConfig reads materials, physics,
 * character and elastic-effect settings, and LevelConfig reads one level's placed elements and
 * properties. Level files are found through the repository classes: RepositoryBase checks that an
 * asset exists and reads it, LevelRepository builds the path from pack and level numbers, and
 * create hands out a DeviceLevelRepo. readLevel always returns a new LevelConfig filled by
 * applyXml.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using ActionLib.Common.Logging;
using ActionLib.Common;
using System.Xml.Linq;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Melrelix.Physics;
using Melrelix.Location;
using Melrelix.Location.Elements;

namespace Melrelix.Data.Repository
{
    public class AppConfig
    {
        public Dictionary<string, Material> materials;
        public Vector2 gravity;
        public float timeStep;
        public int worldScale;

        public float jumpPower;
        public float reboundPower;
        public float angularDamping;

        public float frequency;
        public float amplitude;
        public float decay;

        /// <summary>
        /// The four sections are read from the root in a fixed order. A missing section or required
        /// attribute makes the XElement or XAttribute access throw, so construction fails.
        /// </summary>
        public AppConfig(XDocument xml)
        {
            readAppData(xml);
        }

        private void readAppData(XDocument xml)
        {
            readMaterials(xml.Root.Element("materials"));
            readPhysics(xml.Root.Element("physics"));
            readCharSettings(xml.Root.Element("character"));
            readElasticSettings(xml.Root.Element("elastic"));
        }

        private void readCharSettings(XElement element)
        {
            reboundPower = (float)element.Attribute("reboundPower");
            jumpPower = (float)element.Attribute("jumpPower");
            angularDamping = (float)element.Attribute("angularDamping");
        }

        private void readElasticSettings(XElement element)
        {
            frequency = (float)element.Attribute("frequency");
            amplitude = (float)element.Attribute("amplitude");
            decay = (float)element.Attribute("decay");
        }

        private void readPhysics(XElement element)
        {
            // Gravity acts only along the y axis and is parsed as an int, so a fractional value in
            // the data fails to parse.
            gravity = new Vector2(0, (int)element.Attribute("gravity"));
            // The attribute holds steps per second and is inverted into seconds per step:
            // timeStep="60" gives about 0.0167.
            timeStep = 1f / (float)element.Attribute("timeStep");
            worldScale = (int)element.Attribute("worldScale");
        }

        private void readMaterials(XElement element)
        {
            // Keyed by each material's name attribute. Two materials with the same name make
            // ToDictionary throw ArgumentException.
            materials =
                element.Elements().Select(el => el).ToDictionary(it => (string)it.Attribute("name"), it => new Material(
                    (float)it.Attribute("density"),
                    (float)it.Attribute("friction"),
                    (float)it.Attribute("restitution"),
                    (string)it.Attribute("name")
                    ));
        }
    }


    public class LevelConfig
    {
        public List<ElementType> elements = new List<ElementType>();
        public int maxJumps;

        public int version;

        public LevelConfig()
        {
        }

        public void applyXml(XDocument xml)
        {
            // Only the direct children of the content element are read, in document order, so
            // elements keeps that order.
            var ls = xml.Root.Element("content").Elements();

            foreach (var element in ls)
            {
                // A background entry carries only an id, and every other ElementType field stays
                // at its default.
                if (element.Name == "item" || element.Name == "background")
                {
                    var it = new ElementType();
                    it.id = (string)element.Attribute("id");

                    if (element.Name == "item")
                    {
                        it.uid = (string)element.Attribute("uid");
                        it.propertiesXml = element.Element("properties");
                        it.x = (float)element.Attribute("x");
                        it.y = (float)element.Attribute("y");

                        // r, w and h are optional and keep the ElementType defaults when they are
                        // absent.
                        if (element.Attribute("r") != null)
                            it.r = (float)element.Attribute("r");

                        if (element.Attribute("w") != null)
                            it.w = (float)element.Attribute("w");

                        if (element.Attribute("h") != null)
                            it.h = (float)element.Attribute("h");

                        // Only the presence of f matters; its value is never read.
                        if (element.Attribute("f") != null)
                            it.f = true;
                    }

                    elements.Add(it);
                }

                // Children with any other name are skipped.
                if (element.Name == "properties")
                {
                    readLevelProperties(element);
                }
            }
        }


        /// <summary>
        /// Only a property named maxJumps is recognised and others are ignored. A missing or
        /// non-integer value is caught and stored as 0.
        /// </summary>
        private void readLevelProperties(XElement propertiesXe)
        {
            var properties = propertiesXe.Elements();
            foreach (var property in properties)
            {
                var name = (string)property.Attribute("name");
                switch (name)
                {
                    case "maxJumps":
                        try
                        {
                            maxJumps = (int)property.Attribute("value");
                        }
                        catch (Exception)
                        {
                            maxJumps = 0;
                        }
                        break;
                }
            }
        }



        #region tool

        /// <summary>
        /// Writes only the version number under a level root. The element list and maxJumps are not
        /// written by this method.
        /// </summary>
        public XDocument toXml()
        {
            var xml = new XmlConfig("level");
            xml.writeInt("version", version);

            return xml.xml;
        }

        #endregion
    }



    public abstract class RepositoryBase
    {
        /// <summary>
        /// Logs under the LevelRepository type name.
        /// </summary>
        protected static readonly Logger logger = Logger.create<LevelRepository>();

        protected abstract string getContentPath(int packNum, int levelNum);

        /// <summary>
        /// Logs the path before checking it. Returns null when no asset exists there; otherwise
        /// returns the parsed document.
        /// </summary>
        protected XDocument tryReadData(string path)
        {
            logger.info(string.Format("Reading level: {0}", path));

            if (!ResourceHelper.assetExists(path))
            {
                return null;
            }

            var xml = ResourceHelper.readXml(path);

            return xml;
        }

        /// <summary>
        /// Uses only levelNum: levelNum 5 gives level5.xml, resolved through
        /// ResourceHelper.getDocPath.
        /// </summary>
        protected string getSharedPath(int packNum, int levelNum)
        {
            var endPath = string.Format("level{0}.xml", levelNum);
            return ResourceHelper.getDocPath(endPath);
        }
    }



    public abstract class LevelRepository : RepositoryBase
    {
        protected LevelRepository()
        {
        }

        public abstract LevelConfig readLevel(int packNum, int levelNum);
        protected override string getContentPath(int packNum, int levelNum)
        {
            // Pack 2, level 7 gives levels/package02/level7.xml before getFullPath resolves it.
            // The 0 is literal text, so pack 12 gives package012.
            return ResourceManager.getFullPath("levels/package0" + packNum + "/level" + levelNum + ".xml");
        }

        public static LevelRepository create()
        {
            // The only repository type this factory returns.
            return new DeviceLevelRepo();
        }
    }

    class DesktopLevelRepo : LevelRepository
    {
        public DesktopLevelRepo()
        {
        }

        public override LevelConfig readLevel(int packNum, int levelNum)
        {
            var xml = tryReadData(getContentPath(packNum, levelNum));
            var cfg = new LevelConfig();
            // applyXml receives the result of tryReadData unchanged, so a path with no asset
            // reaches it as null.
            cfg.applyXml(xml);

            return cfg;
        }
    }


    class DeviceLevelRepo : LevelRepository
    {
        public DeviceLevelRepo()
        {
        }

        public override LevelConfig readLevel(int packNum, int levelNum)
        {
            var path = getContentPath(packNum, levelNum);

            var xml = tryReadData(path);
            var cfg = new LevelConfig();
            cfg.applyXml(xml);

            return cfg;
        }
    }
}
