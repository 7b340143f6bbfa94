/*
 * A pooled sprite renderer that plays its animation once to the end, then removes its element
 * through CommonActions.removeElement; disposal clears the resource and layer and hands the object
 * back to the pool for reuse.
 */
using static ActionLib.Display.Utils.AnimationUtil;
using ActionLib.Common.Utils;
using ActionLib.Engine.Renderers;
using ActionLib.Display;
using Melrelix.Location.Actions;

namespace Melrelix.Location.Components
{
    class BitmapEffect : SpriteRenderer
    {
        public static readonly ObjectPool<BitmapEffect> pool = new ObjectPool<BitmapEffect>() {
            objectFactory = () => { return new BitmapEffect(); }
        };

        public BitmapEffect()
        {
        }

        override protected void onInitialize()
        {
            playCompleteHandler = CommonActions.removeElement;
            playToEnd(this);
        }

        override protected void onDispose()
        {
            resource = null;
            layer    = null;
            
            base.onDispose();
            pool.putObject(this);
        }
    }
}
