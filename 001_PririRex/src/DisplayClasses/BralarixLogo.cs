namespace PririRex.DisplayClasses
{
    class BralarixLogo : DisplayItem //Loads in the logo as a DisplayClass- this level of inholitance makes it display properly
    {
        #region Constructor(s)
        public BralarixLogo() //Most variables have default values
        {
            // setParams already ran from the base constructor, so it runs twice; it only assigns
            // fixed values.
            setParams();
        }
        public BralarixLogo(Microsoft.Xna.Framework.Vector2 location, bool scaleup) : base(location, scaleup)
        {
            setParams();
        }
        public BralarixLogo(Microsoft.Xna.Framework.Vector2 location, Microsoft.Xna.Framework.Vector2 trajectory, bool scaleup) : base(location, trajectory, scaleup)
        {
            setParams();
        }
        #endregion

        #region Methods
        protected override void setParams()
        {
            Timed = false; //Don't wait to get started
            // Index 1 is the texture loaded from "gfx/Display/Viewable2".
            textureIndex = 1; //Load its own partocular texture
            imageSize = new Microsoft.Xna.Framework.Vector2(590, 542); //Size of the image to use
            Duration = 5; //Available time if adding waited
            // 6.6 radians is just over one full turn; at 0.2 per frame it spins back to upright in
            // 33 frames.
            Rotation = 6.6f; //Start Rotated on one axis
            RotationSpeed = 0.2f; //Slowly spin that axis
            // This is set after the base constructor, so the scaleup argument has no effect.
            ScaleUp = true; //Get bigger
            ScaleSpeed = 0.02f; //Get bigger slowly
            Anchor = new Microsoft.Xna.Framework.Vector2(imageSize.X / 2, imageSize.Y / 2); //Anchor as dead centre for custom spin properties

        }
        #endregion
    }
}
