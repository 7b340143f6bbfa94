/*
 * Quads queued by draw collect in one fixed vertex array and go to the device in one indexed draw
 * per effect pass when the texture changes, the array fills, the subtree options change or end is
 * called. pushOptions and popOptions bracket a subtree. Both flush first, so queued quads keep the
 * effect and blend state they were queued under, and a stack restores the outer state afterwards.
 * begin clears all of this for a new frame, and flush falls back to the sprite effect and
 * AlphaBlend when no subtree set its own.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// Collects textured quads (device pixels, premultiplied colours) and draws them in as few
    /// calls as the textures and the DrawOptions of the subtrees allow. An effect gets the
    /// device-pixel projection in its "MatrixTransform" parameter, if it has one.
    /// </summary>
    public class DrawBatch
    {
        /// <summary>
        /// Caps one draw call at 2048 quads (8192 vertices), which keeps every index within a
        /// short.
        /// </summary>
        private const int MAX_QUADS = 2048;

        private readonly GraphicsDevice _device;
        private readonly SpriteEffect _spriteEffect;
        private readonly BasicEffect _shapeEffect;
        private readonly VertexPositionColorTexture[] _vertices = new VertexPositionColorTexture[MAX_QUADS * 4];
        private readonly short[] _indices = new short[MAX_QUADS * 6];
        /// <summary>
        /// Holds the effect and blend state that were current before each pushOptions, so each
        /// popOptions must follow a matching push.
        /// </summary>
        private readonly Stack<DrawOptions> _states = new Stack<DrawOptions>();
        private int _quadCount;
        private Texture2D _texture;
        private Effect _effect;
        private BlendState _blendState;

        internal DrawBatch(GraphicsDevice device)
        {
            _device = device;
            _spriteEffect = new SpriteEffect(device);
            _shapeEffect = new BasicEffect(device) { VertexColorEnabled = true };
            // Each quad gets two triangles, 0-1-2 and 1-3-2, so quad 1 uses indices 4,5,6,5,7,6.
            // The table never changes, so it is filled once here.
            for (int i = 0; i < MAX_QUADS; i++)
            {
                int vertex = i * 4;
                _indices[i * 6] = (short)vertex;
                _indices[i * 6 + 1] = (short)(vertex + 1);
                _indices[i * 6 + 2] = (short)(vertex + 2);
                _indices[i * 6 + 3] = (short)(vertex + 1);
                _indices[i * 6 + 4] = (short)(vertex + 3);
                _indices[i * 6 + 5] = (short)(vertex + 2);
            }
        }

        /// <summary>
        /// Queues one quad whose vertices are already in device pixels.
        /// </summary>
        public void draw(Texture2D texture, ref SpriteQuad quad)
        {
            // A new texture needs its own draw call, so the queued quads go out first. Likewise,
            // the 2049th quad with one texture flushes the first 2048.
            if (texture != _texture || _quadCount == MAX_QUADS)
            {
                flush();
                _texture = texture;
            }
            int vertex = _quadCount * 4;
            _vertices[vertex] = quad.leftTop;
            _vertices[vertex + 1] = quad.rightTop;
            _vertices[vertex + 2] = quad.leftBottom;
            _vertices[vertex + 3] = quad.rightBottom;
            _quadCount++;
        }

        internal void begin()
        {
            _states.Clear();
            _quadCount = 0;
            _texture = null;
            _effect = null;
            _blendState = null;
        }

        internal void end()
        {
            flush();
        }

        /// <summary>
        /// Starts the state of a subtree. For DrawOptions.SHAPE it binds a vertex-colour effect
        /// with the device-pixel projection and straight-alpha blending, for the shape's own
        /// primitives.
        /// </summary>
        internal void pushOptions(DrawOptions options)
        {
            flush();
            _states.Push(new DrawOptions { effect = _effect, blendState = _blendState });
            // The shape draws its primitives itself, so only device state is set here. The quad
            // effect and blend stay as they were, and popOptions restores them unchanged.
            if (options == DrawOptions.SHAPE)
            {
                _shapeEffect.Projection = projection;
                _device.BlendState = BlendState.NonPremultiplied;
                _device.DepthStencilState = DepthStencilState.None;
                _device.RasterizerState = RasterizerState.CullNone;
                _shapeEffect.CurrentTechnique.Passes[0].Apply();
                return;
            }
            _effect = options.effect ?? _effect;
            _blendState = options.blendState ?? _blendState;
        }

        internal void popOptions()
        {
            flush();
            DrawOptions state = _states.Pop();
            _effect = state.effect;
            _blendState = state.blendState;
        }

        private Matrix projection
        {
            get
            {
                Viewport viewport = _device.Viewport;
                // Maps x 0..Width and y 0..Height onto the viewport with y growing downward, so
                // (0,0) is the top-left device pixel.
                return Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, -1);
            }
        }

        private void flush()
        {
            if (_quadCount == 0)
            {
                return;
            }
            Effect effect = _effect ?? _spriteEffect;
            EffectParameter matrix = effect.Parameters["MatrixTransform"];
            // An effect without this parameter is applied as it is.
            if (matrix != null)
            {
                matrix.SetValue(projection);
            }
            _device.BlendState = _blendState ?? BlendState.AlphaBlend;
            _device.DepthStencilState = DepthStencilState.None;
            _device.RasterizerState = RasterizerState.CullNone;
            _device.SamplerStates[0] = SamplerState.LinearClamp;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                _device.Textures[0] = _texture;
                // Each quad is two triangles, so n quads send 4n vertices and 2n primitives.
                _device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertices, 0, _quadCount * 4, _indices, 0, _quadCount * 2);
            }
            _quadCount = 0;
        }
    }
}
