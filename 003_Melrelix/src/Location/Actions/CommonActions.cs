/*
 * Shared callback delegates for removing, showing, hiding and fading elements, created once as
 * static fields so the same instance is reused wherever one is passed.
 */
using System;
using ActionLib.Engine.Core;
using ActionLib.Display;
using ActionLib.Motion;
using Melrelix.Location.Abstracts;
using ActionLib.Engine.Renderers;

namespace Melrelix.Location.Actions {
    class CommonActions : LocContext{
        public CommonActions() {
        }

        public static readonly Action<ElementBase>          removeElement           = element => element.removeSelf()                          ;
        /// <summary>
        /// The object-typed actions cast their argument and throw InvalidCastException for anything
        /// but the expected type.
        /// </summary>
        public static readonly Action< object>               detachDisplayObject    = it => ((DisplayObject) it).detachFromContainer()          ;
        public static readonly Action< object>                   hideDisplayObject  = it => ((DisplayObject) it).visible = false                ;
        public static readonly Action< object>                   showDisplyObject   = it => ((DisplayObject) it).visible = true                 ;
        public static readonly Action< object>                       hideRenderer   = it => ((DisplayObjectRenderer) it).visible = false        ;
        /// <summary>
        /// Drops the renderer's reference to its display object.
        /// </summary>
        public static readonly Action<DisplayObjectRenderer>        clearRenderer   = it => it.displayObject = null                                 ;
        /// <summary>
        /// Sets alpha to 0 first, so the tween on the location engine always starts fully
        /// transparent and ends at 1, with duration 300.
        /// </summary>
        public static readonly Action<DisplayObject>                    fadeOut     = target => {
                                                                                        target.alpha = 0;
                                                                                        TweenUtil.tween(loc.engine, target).duration(300).add(DisplayObject.ALPHA, 1);
                                                                                    };
    }
}
