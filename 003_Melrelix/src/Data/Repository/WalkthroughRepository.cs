/*
 * Loads and saves a walkthrough configuration for one level as an XML resource, addressed by pack
 * number and level number. Reading and writing both resolve the file through getContentPath, so a
 * config written for a pack/level pair is read back from that same path. Reading fills a new
 * WalkthroughConfig from the parsed document, and writing wraps the config's XML in a new document
 * before saving it.
 */
using System;
using System.Xml.Linq;
using ActionLib.Engine.Resources;

namespace Melrelix.Data.Repository
{
    public class WalkthroughRepository : RepositoryBase
    {
        public WalkthroughRepository()
        {
        }

        public WalkthroughConfig readWalkthrough(int packNum, int levelNum)
        {
            // The path is resolved first, and the parsed document is then handed to applyXml on a
            // fresh config, so no state from a previous read carries over.
            XDocument xml = tryReadData(getContentPath(packNum, levelNum));

            WalkthroughConfig config = new WalkthroughConfig();
            config.applyXml(xml);

            return config;
        }

        public void writeWalkthrough(int packNum, int levelNum, WalkthroughConfig config)
        {
            String contentPath = this.getContentPath(packNum, levelNum);

            logger.debugFormat("writing {0}, version: {1}", contentPath, config.version);

            var document = new XDocument(config.toXml());
            ResourceHelper.writeXml(contentPath, document);
        }

        protected override String getContentPath(int packNum, int levelNum)
        {
            // The "0" is a literal part of the folder name: packNum 1 with levelNum 3 gives
            // "walkthrough/package01/level3.xml", and packNum 12 gives "package012".
            var path = string.Concat("walkthrough/package0", packNum, "/level", levelNum, ".xml");
            return ResourceManager.getFullPath(path);
        }
    }
}
