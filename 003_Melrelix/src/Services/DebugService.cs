/*
 * Debug helpers. When DEBUG is defined, initialize sets the debug button font and hooks screen
 * changes to a memory check that forces leak collection, tracks the new screen and logs memory
 * use. A table of screen sizes can be stepped forward and backward with wraparound, and each step
 * builds a DeviceType for the selected size and passes it to changeDeviceType. Because initialize
 * is marked Conditional, calls to it disappear from builds without the DEBUG symbol, along with
 * the screen-change subscription.
 */
using System;
using System.Xml.Linq;
using ActionLib.Common.Logging;
using Melrelix.Abstracts;
using Microsoft.Xna.Framework;
using ActionLib.Platforms;
using ActionLib.Projects.Debug;
using ActionLib.Common.Interfaces;
using Melrelix.Data;
using ActionLib.UserInterface;
using Melrelix;
using ActionLib.Display;
using Melrelix.UserInterface.Screens;

namespace Melrelix.Services
{
    public class DebugService
    {
        private static Logger _logger = Logger.create<DebugService>();

        public static readonly Point r480x800 = new Point(480, 800);
        public static readonly Point r480x854 = new Point(480, 854);
        public static readonly Point r540x960 = new Point(540, 960);
        public static readonly Point r600x976 = new Point(600, 976);
        public static readonly Point r600x1024 = new Point(600, 1024);
        public static readonly Point r720x1280 = new Point(720, 1280);
        public static readonly Point r768x1280 = new Point(768, 1280);
        public static readonly Point r800x1232 = new Point(800, 1232);
        public static readonly Point r800x1200 = new Point(800, 1200);
        public static readonly Point r800x1280 = new Point(800, 1280);
        public static readonly Point r1080x1920 = new Point(1080, 1920);
        public static readonly Point r1152x1536 = new Point(1152, 1536);
        public static readonly Point r1152x1920 = new Point(1152, 1920);
        public static readonly Point r1200x1920 = new Point(1200, 1920);
        public static readonly Point r1200x1824 = new Point(1200, 1824);
        public static readonly Point r1536x2048 = new Point(1536, 2048);
        public static readonly Point r1536x2560 = new Point(1536, 2560);
        public static readonly Point r1600x2560 = new Point(1600, 2560);
        public static readonly Point rA768x1024 = new Point(768, 1024);
        public static readonly Point rA640x960 = new Point(640, 960);
        public static readonly Point rA640x1136 = new Point(640, 1136);

        /// <summary>
        /// There are 19 entries, and 1200x1920 appears twice, so cycling visits it twice per round.
        /// The three rA sizes are not part of the cycle.
        /// </summary>
        public static readonly Point[] resolutions = 
        { 
            r1200x1824,
            r1200x1920,
            r480x800,
            r480x854,
            r540x960,
            r600x976,
            r600x1024,
            r720x1280,
            r768x1280,
            r800x1232,
            r800x1200,
            r800x1280,

            r1080x1920,
            r1152x1536,
            r1152x1920,
            r1200x1920,
            r1536x2048,
            r1536x2560,
            r1600x2560
        };

        private static float _maxScreenHeight = 900;
        
        /// <summary>
        /// Starts at 0, so the first setNextDeviceType call selects index 1, which is 1200x1920.
        /// </summary>
        private int _currentDeviceIndex;
        
        /// <summary>
        /// Created with FONT_20 together with each DebugService instance.
        /// </summary>
        private TextLabel _resolutionLabel = new TextLabel(AppFont.FONT_20);
        
        public DebugService()
        {
            
        }

        /// <summary>
        /// The name is built from the size, so Point(480, 800) gives "d_480-800" with appSize set
        /// to that point.
        /// </summary>
        public static DeviceType createDeviceType(Point appSize)
        {
            var result = new DeviceType("d_" + appSize.X + "-" + appSize.Y);
            result.appSize = appSize;
            return result;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public void initialize()
        {
            DebugButton.defaultFont = AppFont.FONT_30;

            UI.screenChangedEvent += checkMemoryLeaks;
        }

        private void checkMemoryLeaks(ActionLib.UserInterface.Controls.WindowBase screen)
        {
            // The check is queued through Stage.addEvent rather than run inside the screen-change
            // callback itself.
            Stage.addEvent(() =>
                {
                    ActionLib.Common.Utils.MemoryLeakController.collectAndTest();
                    ActionLib.Common.Utils.MemoryLeakController.trackObject(screen);
                    // Integer division by 1,000,000 truncates, so 45,678,901 bytes is logged as
                    // 45.
                    long memory = GC.GetTotalMemory(false) / (long)1000000;
                    _logger.infoFormat("memory used: {0}", memory);
                });
        }
        
        public void changeDeviceType(DeviceType deviceType)
        {
            if (AppPlatform.instance.deviceType == deviceType)
            {
                return;
            }
        }


        /// <summary>
        /// From index 18, incrementing gives 19, which equals Length, so the index wraps to 0.
        /// </summary>
        public void setNextDeviceType()
        {
            _currentDeviceIndex++;
            if (_currentDeviceIndex == resolutions.Length)
            {
                _currentDeviceIndex = 0;
            }
            changeDeviceType(createDeviceType(resolutions[_currentDeviceIndex]));
        }

        /// <summary>
        /// From index 0, decrementing gives -1, so the index wraps to the last entry at 18.
        /// </summary>
        public void setPrevDeviceType()
        {
            _currentDeviceIndex--;
            if (_currentDeviceIndex < 0)
            {
                _currentDeviceIndex = resolutions.Length - 1;
            }
            changeDeviceType(createDeviceType(resolutions[_currentDeviceIndex]));
        }

    }
}
