/*
 * Checks content loading. A bundle descriptor and a PNG atlas written to a temporary content root
 * load into sprite frames, anchors, named points and clip timelines, and useBundles with an empty
 * set unloads them. A shipped particle definition plays out and the emitter detaches.
 * useShippedContent sets the static ResourceManager.contentRoot relative to this source file, and
 * the media and text tests call it as well.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ActionLib.Display;
using ActionLib.Engine.Particles;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Melrelix.Tests.Resources
{
    public class ContentTests
    {
        private class TestBundle : ContentBundle
        {
            public static readonly SpriteResource lamp = new SpriteResource("ui/TestBundle/lamp");
            public static readonly SpriteResource wing = new SpriteResource("ui/TestBundle/wing");
            /// <summary>
            /// depends lists the sprites the clip's timeline uses; the descriptor's i lines give
            /// them indexes 0 (lamp) and 1 (wing).
            /// </summary>
            public static readonly MovieClipResource clip = new MovieClipResource("ui/TestBundle/clip") { depends = () => new object[] { lamp, wing } };
        }

        /// <summary>
        /// Points ResourceManager at the content shipped in 003_Melrelix/Content.
        /// </summary>
        internal static void useShippedContent([CallerFilePath] string file = "")
        {
            // CallerFilePath fills in this source file's path at compile time, so the content
            // folder is found three directories up whatever the working directory is.
            ResourceManager.contentRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "../../../003_Melrelix/Content"));
        }

        [Fact]
        public void descriptorLoadsIntoSpritesAndClips()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(root, "bundles"));
            // The descriptor has three kinds of content lines. s lines give frame rectangles as
            // x,y,w,h in the atlas, followed by key=value extras. The c line declares a 3-frame
            // clip. The p lines place child 0 over frames 0 to 2 at (1, 2), and child 1 on frame 1
            // at (3, 4) with scale 2, rotation 0.5 and alpha 0.25. The assertions below check this
            // mapping.
            File.WriteAllLines(Path.Combine(root, "bundles/TestBundle.txt"), new[]
            {
                "# a sprite with two frames, an anchor and a point; a clip of three frames",
                "s ui/TestBundle/lamp 0,0,40,30 40,0,40,30 anchor=20,15 p_flash0=5,25",
                "s ui/TestBundle/wing 0,30,16,8",
                "c ui/TestBundle/clip 3 p_label=10,20",
                "i lamp 0",
                "i wing 1",
                "p 0-2 0 1,2",
                "p 1 1 3,4 2,2 0.5 0.25 0",
            });
            GameThread.invoke(() =>
            {
                using (var stream = File.Create(Path.Combine(root, "bundles/TestBundle.png")))
                {
                    // Creating a Texture2D uses Stage.graphicsDevice, so this runs on the game
                    // thread. At 80×40 the image covers every rectangle in the descriptor.
                    new Texture2D(Stage.graphicsDevice, 80, 40).SaveAsPng(stream, 80, 40);
                }
            });
            ResourceManager.contentRoot = root;
            var bundle = new TestBundle();
            // Off the game thread, as the startup worker loads the persistent bundles.
            ResourceManager.addBundles(new ResourceBundle[] { bundle });

            var lamp = TestBundle.lamp;
            // lamp has two 40×30 frames. The anchor is kept in its own property, so points holds
            // only p_flash0.
            Assert.Equal(new[] { 40, 30, 2 }, new[] { lamp.width, lamp.height, lamp.frames.Length });
            Assert.Equal(new Rectangle(40, 0, 40, 30), lamp.frames[1].textureBounds);
            Assert.Equal(new Vector2(20, 15), lamp.anchor);
            Assert.Equal(new Vector2(5, 25), lamp.points["p_flash0"]);
            Assert.Single(lamp.points);
            Assert.Equal(3, TestBundle.clip.totalFrames);
            Assert.Equal(new Vector2(10, 20), TestBundle.clip.points["p_label"]);

            GameThread.invoke(() =>
            {
                var clip = new MovieClip(TestBundle.clip);
                // Frame 0 shows only the lamp child, frame 1 adds the wing, and frame 2 drops back
                // to one child because the second p line covers frame 1 alone.
                Assert.Equal(1, clip.numChildren);
                Assert.Equal(new Vector2(1, 2), clip.getChildAt(0).position);
                clip.currentFrame = 1;
                Assert.Equal(2, clip.numChildren);
                var wing = (Sprite)clip.getChildAt(1);
                Assert.Same(TestBundle.wing, wing.resource);
                Assert.Equal(new Vector2(3, 4), wing.position);
                Assert.Equal(new[] { 2f, 0.5f, 0.25f }, new[] { wing.scaleXY, wing.rotation, wing.alpha });
                clip.currentFrame = 2;
                Assert.Equal(1, clip.numChildren);

                // Switching to an empty bundle set unloads this bundle, which clears lamp's frames
                // and loaded flag.
                ResourceManager.useBundles(new ResourceBundle[0]);
            });
            Assert.False(lamp.isLoaded);
            Assert.Null(lamp.frames);
        }

        [Fact]
        public void particleDefinitionLoadsAndPlaysOut()
        {
            useShippedContent();
            // The definition names its texture sprite, and the isLoaded check requires loading the
            // definition to load that sprite too.
            var star = new ParticleResource("particles/star_appear", new SpriteResource("particles/CommonBundle/star"));
            star.load();
            Assert.True(star.texture.isLoaded);

            var emitter = GameThread.invoke(() =>
            {
                var result = ParticlesEmitter.create(star);
                result.parent = Stage.root;
                return result;
            });
            GameThread.waitFrames(10);
            Assert.True(GameThread.invoke(() => emitter.isActive && emitter.parent == Stage.root));
            // star_appear emits for 0.3 s and its particles live at most 1.3 s.
            GameThread.waitFrames(Stage.frameRate * 2);
            Assert.True(GameThread.invoke(() => !emitter.isActive && emitter.parent == null));
        }
    }
}
