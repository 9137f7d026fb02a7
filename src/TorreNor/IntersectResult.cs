/*
 * Result of an intersection test: an existence flag and a point. Assigning through the `position`
 * property also sets `isExist`, while writing `_position` directly does not. The single-argument
 * constructor stores a point but leaves `isExist` false, and `noExist` is the shared empty result
 * at the origin.
 */
using UnityEngine;

namespace TorreNor
{
    public struct IntersectResult
    {
        public bool isExist;
        public Vector2 _position;

        public static readonly IntersectResult noExist = new IntersectResult(false, Vector2.zero);

        public IntersectResult(bool isExist, Vector2 position)
        {
            this.isExist = isExist;
            _position = position;
        }

        public IntersectResult(Vector2 position) : this(false, position)
        { }

        public Vector2 position
        {
            get { return _position; }
            set
            {
                isExist = true;
                _position = value;
            }
        }

        public override string ToString()
        {
            // A result that does not exist prints without coordinates, even if a position was
            // stored.
            if(isExist)
                return "IntersectResult: (" + position.x + ", " + position.y + ").";

            return "IntersectResult: no exist.";
        }
    }
}
