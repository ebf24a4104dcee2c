using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace PririRex.DisplayClasses
{
    /// <summary>
    /// Base class for moving text displays (usually in the middle ground of the display)
    /// </summary>
    public class DisplayItem
    {
        #region Fields

        /// <summary>
        /// Slot i holds the asset "gfx/Display/Viewable" + (i + 1). textureIndex picks a slot, so
        /// it must be 0 to 2 by the time Draw runs.
        /// </summary>
        public static Texture2D[] spritesTex = new Texture2D[3]; //Textures

        /// <summary>
        /// Should it move?
        /// </summary>
        public bool moving = false; //Should it move?
        /// <summary>
        /// When it is moving, what speed should it be moving at?
        /// </summary>
        public Vector2 Trajectory = Vector2.Zero; //What is its trajectory

        /// <summary>
        /// When it is moving, what is its destination
        /// </summary>
        public Vector2 Destination = Vector2.Zero; //Where is it heading

        /// <summary>
        /// Which image in the file does it refer to
        /// </summary>
        public int textureIndex = -1; //Which image in the file does it refer to

        /// <summary>
        /// What are its current Co-ordinates
        /// </summary>
        public Vector2 Location = Vector2.Zero; //What are its Co-ords

        /// <summary>
        /// What is its rotation
        /// </summary>
        public float Rotation = 0f; //What is its rotation
        /// <summary>
        /// What speed is it rotating at
        /// </summary>
        public float RotationSpeed = 0f; //What speed is it rotating at

        /// <summary>
        /// Should it also be scaled up from 1/4 size to its real size at the same time
        /// </summary>
        public bool ScaleUp = false; //Should it also be scaled up from 1/4 size to its real size at the same time

        /// <summary>
        /// The centre of its rotation
        /// </summary>
        public Vector2 Anchor = Vector2.Zero; //The centre of its rotation

        /// <summary>
        /// How much bigger/smaller is it drawn on each axis
        /// </summary>
        public Vector2 Scaling = new Vector2(1, 1); //How much bigger/smaller is it drawn on each axis

        /// <summary>
        /// Index
        /// </summary>
        public int Index = -1; //Index

        /// <summary>
        /// Will this object wait a certain length of time before scaling
        /// </summary>
        public bool Timed = false; //Don't scale up straight away- have a timer to hold off for a bit first.

        /// <summary>
        /// How quickly should it scale (overridden by Timer based displays)
        /// </summary>
        public float ScaleSpeed = 0.05f; //How fast should it scale

        /// <summary>
        /// How long will it wait before scaling
        /// </summary>
        public float Duration = 0f; //Waiting time before scaling

        /// <summary>
        /// How big is the original image
        /// </summary>
        public Vector2 imageSize = Vector2.Zero; //Base size of image

        #endregion

        #region Constructor(s)
        /// <summary>
        /// Default Constructor that calls the setup function, which can be overridden by child classes
        /// </summary>
        public DisplayItem() //Most variables have default values.
        {
            // setParams is virtual, so a child override runs here, before the child's own
            // constructor body.
            setParams();
        }


        /// <summary>
        /// Overloaded Constructor to initialize all Co-ords in one go as well as animating the object
        /// </summary>
        /// <param name="location">Spawn Co-ords</param>
        /// <param name="scaleup">Should it scale up?</param>
        public DisplayItem(Vector2 location, bool scaleup)
        {
            ScaleUp = scaleup; //Overload Assigns values based on parameters passed in
            Location = location;
            moving = true; //Overloaded ones are ALWAYS animating
            // setParams has to run before CalculateCentering, which reads imageSize and Anchor to
            // place the destination.
            setParams();
            CalculateCentering(); //Fix the size and anchor/rotation point
        }
        /// <summary>
        /// Overloaded Constructor to initialize all Co-ords in one go as well as animating the object
        /// </summary>
        /// <param name="location">Spawn Co-ords</param>
        /// <param name="trajectory">Speed and Direction of motion</param>
        /// <param name="scaleup">Should it scale up?</param>
        public DisplayItem(Vector2 location, Vector2 trajectory, bool scaleup)
        {
            ScaleUp = scaleup;
            Trajectory = trajectory;
            Location = location;
            moving = true;
            // Heads for the screen centre like the other overload, but at the given speed.
            setParams();
            CalculateCentering();
            Trajectory = trajectory;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Update the state of the displya each frame
        /// </summary>
        public void Update()
        {
            if (moving) //If it's moving, update its location
            {
                Location += Trajectory;
                // Clamping snaps each axis exactly onto Destination, which lets the exact equality
                // test below end the motion. An axis with zero trajectory is never clamped, so it
                // must already match for motion to stop.
                if ((Trajectory.X < 0 && Location.X < Destination.X) || (Trajectory.X > 0 && Location.X > Destination.X)) Location.X = Destination.X; //Make sure it stops at/doesn't overshoot its destination
                if ((Trajectory.Y > 0 && Location.Y > Destination.Y) || (Trajectory.Y < 0 && Location.Y < Destination.Y)) Location.Y = Destination.Y;
                if (Location == Destination) moving = false; //If it reaches its destination, stop moving
            }
            if (ScaleUp) //If it has to scale as well, scale it
            {
                // Growth stops once a value reaches or passes 1, with no clamp. From 0.25 in steps
                // of 0.02 that takes 38 frames and ends near 1.01.
                if (Scaling.X < 1) Scaling.X += ScaleSpeed;
                if (Scaling.Y < 1) Scaling.Y += ScaleSpeed;
            }
            // Once the spin is clamped to exactly zero it is never changed again. A start of 6.6
            // at 0.2 per frame settles after 33 frames.
            if (Rotation != 0) //if it's spinning, rotate it
            {
                Rotation -= RotationSpeed;
                if (RotationSpeed > 0 && Rotation < 0) Rotation = 0;
                if (RotationSpeed < 0 && Rotation > 0) Rotation = 0;
            }

            UpdateExtra(); //Update anything in the child classes
        }

        public void Draw(SpriteBatch sprite) //Core drawing function for drawing as Co-ords
        {
            DrawBacktext(sprite); //Draw anything from child classes first
            // The source rectangle crops the texture to imageSize from its top-left. Anchor is the
            // origin, so Location is where the anchor lands, and rotation and scaling pivot on it.
            sprite.Draw(spritesTex[textureIndex], Location, new Rectangle(0, 0, (int)imageSize.X, (int)imageSize.Y), Color.White, Rotation, Anchor, Scaling, SpriteEffects.None, 1.0f); //Call the draw
        }


        internal static void LoadTextures(ContentManager content) //Preload to make it faster
        {
            // This must run before any Draw, since Draw indexes these textures directly.
            for (int i = 0; i < spritesTex.Length; i++) spritesTex[i] = content.Load<Texture2D>("gfx/Display/Viewable" + (i + 1)); //Load the textures
        }
        #endregion

        #region Virtual Methods
        protected virtual void setParams() //Overridden by child classes
        {
        }
        protected virtual void UpdateExtra() //Overridden by child classes
        {
        }
        protected virtual void DrawBacktext(SpriteBatch Sprite) //Draw anything from child classes
        {
        }
        #endregion

        #region Private Methods
        private void CalculateCentering()
        {
            // Centres the image's top-left on a 1280x720 screen, then adds Anchor. For 590x542
            // with a centre anchor of (295, 271) this gives (345 + 295, 89 + 271) = (640, 360),
            // the screen centre.
            Destination.X = (1280f - imageSize.X) / 2 + Anchor.X; //Bring the anchor and the destination to the centre of the screen
            Destination.Y = (720f - imageSize.Y) / 2 + Anchor.Y;
            // Starts at a quarter size whatever ScaleUp says; only ScaleUp grows it back.
            Scaling.X = 0.25f; //Let it scale to normal anyway.
            Scaling.Y = 0.25f;

            // Moves one fifteenth of the starting distance per frame, so it arrives in about 15
            // frames. From (0, 0) to (640, 360) the step is about (42.7, 24).
            Trajectory.X = (Destination.X - Location.X) / 15; //Use its current distence to tell it how fast to go
            Trajectory.Y = (Destination.Y - Location.Y) / 15;
        }
        #endregion

        #endregion
    }
}
