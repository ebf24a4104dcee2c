using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TextLib;

namespace TextLibExample
{
    /// <summary>
    /// A window showing what TextLib.Text draws: a plain line, a coloured line, and a line that
    /// turns yellow under the mouse pointer and counts its clicks.
    /// </summary>
    class ExampleGame : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Text text;
        int clicks;
        bool wasPressed;

        public ExampleGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            text = new Text(spriteBatch, Content.Load<SpriteFont>("Fonts/Arial"));
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.DarkSlateBlue);
            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed;

            text.DrawText(40, 40, "DrawText: a plain line");
            text.DrawText(40, 80, "DrawText with a colour", Color.Orange);
            // A click counts once, on the frame the button goes down.
            if (text.DrawClickText(40, 120, "DrawClickText: point at me and click", mouse.X, mouse.Y, pressed && !wasPressed))
                clicks++;
            wasPressed = pressed;
            text.DrawText(40, 160, "Clicks: " + clicks, Color.LightGreen);

            base.Draw(gameTime);
        }
    }
}
