/*
 * Holds a polyline of up to 16 points; totalNodes counts how many leading entries of Nodes are in
 * use, alongside integer flags.
 */
using Microsoft.Xna.Framework;

namespace PririRex.MapClasses
{
    public class Ledge
    {
        #region Public Properties
        public Vector2[] Nodes { get { return nodes; } }
        #endregion

        #region Private Members
        private Vector2[] nodes = new Vector2[16];
        #endregion

        #region Public Members
        public int totalNodes = 0;
        public int flags = 0;
        #endregion
    }
}
