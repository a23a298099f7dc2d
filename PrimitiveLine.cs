using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    /// <summary>
    /// A line strip through the added points, drawn as stretched one-pixel sprites inside the
    /// caller's SpriteBatch Begin and End.
    /// </summary>
    public class PrimitiveLine
    {
        public float Depth;
        public Color Colour = Color.White;

        /// <summary>
        /// Shared by every line, since the editor makes a new line each frame.
        /// </summary>
        protected static Texture2D pixel;
        protected List<Vector2> vectors;

        public PrimitiveLine(GraphicsDevice graphicsDevice)
        {
            if (pixel == null || pixel.GraphicsDevice != graphicsDevice)
            {
                pixel = new Texture2D(graphicsDevice, 1, 1);
                pixel.SetData(new Color[] { Color.White });
            }
            vectors = new List<Vector2>();
        }

        public void ClearVectors()
        {
            vectors.Clear();
        }

        public void AddVector(Vector2 vector)
        {
            vectors.Add(vector);
        }

        public void Render(SpriteBatch spriteBatch)
        {
            for (int i = 1; i < vectors.Count; i++)
            {
                Vector2 segment = vectors[i] - vectors[i - 1];
                float angle = (float)Math.Atan2(segment.Y, segment.X);
                spriteBatch.Draw(pixel, vectors[i - 1], null, Colour, angle, Vector2.Zero,
                    new Vector2(segment.Length(), 1), SpriteEffects.None, Depth);
            }
        }
    }
}
