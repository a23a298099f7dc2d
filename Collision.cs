using System;
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    /// <summary>
    /// Static collision class containing methods for detecting intersect points
    /// </summary>
    public static class Collision
    {
        /// <summary>
        /// Static collision method for radial rays to Axis Aligned rectangles.
        /// </summary>
        /// <param name="start">start of ray</param>
        /// <param name="end">end of ray</param>
        /// <param name="rectangle">Axis Aligned Rectangle</param>
        /// <param name="radius">Radius width of ray</param>
        /// <param name="intersectionPt">Position of intersection Point</param>
        /// <returns>True if collision detected, otherwise false</returns>
        public static bool CollideRayToAARectangle(Vector2 start, Vector2 end, Rectangle rectangle, float radius, ref Vector2 intersectionPt)
        {
            // A zero-length move never collides; this also skips the end-inside test.
            if (start == end)
                return false;

            //if the end is contained inside our rectangle, we collided
            if (end.Y > rectangle.Top && end.Y < rectangle.Bottom && end.X < rectangle.Right && end.X > rectangle.Left)
            {
                // When the end lands inside, the start point is reported, giving callers a point
                // outside the rectangle.
                intersectionPt = start;
                return true;
            }

            //if we make it here, the end is outside the rectangle, so check sides and corners instead
            Vector2[] aarPoints = new Vector2[4];
            aarPoints[0].X = rectangle.Left;
            aarPoints[0].Y = rectangle.Top;

            aarPoints[1].X = rectangle.Right;
            aarPoints[1].Y = rectangle.Top;

            aarPoints[2].X = rectangle.Right;
            aarPoints[2].Y = rectangle.Bottom;

            aarPoints[3].X = rectangle.Left;
            aarPoints[3].Y = rectangle.Bottom;

            //next check for collisions with the sides of the rectangle
            if (CollidePtToLineSegment(end, aarPoints[0], aarPoints[1], radius, ref intersectionPt))
                return true;
            if (CollidePtToLineSegment(end, aarPoints[1], aarPoints[2], radius, ref intersectionPt))
                return true;
            if (CollidePtToLineSegment(end, aarPoints[2], aarPoints[3], radius, ref intersectionPt))
                return true;
            if (CollidePtToLineSegment(end, aarPoints[3], aarPoints[0], radius, ref intersectionPt))
                return true;


            // Corners catch ends whose projection falls off both adjoining edges yet are within
            // radius of a vertex.
            Vector2 diffVec = aarPoints[0] - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = aarPoints[0];
                return true;
            }

            diffVec = aarPoints[1] - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = aarPoints[1];
                return true;
            }

            diffVec = aarPoints[2] - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = aarPoints[2];
                return true;
            }

            diffVec = aarPoints[3] - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = aarPoints[3];
                return true;
            }

            //no collision if we make it here!
            return false;
        }
        /// <summary>
        /// Static collision method for radial rays to triangles.
        /// </summary>
        /// <param name="start">start of ray</param>
        /// <param name="end">end of ray</param>
        /// <param name="tri1-3">Vertex points of triangle</param>
        /// <param name="radius">Radius width of ray</param>
        /// <param name="intersectionPt">Position of intersection Point</param>
        /// <returns>True if collision detected, otherwise false</returns>
        public static bool CollideRayToTriangle(Vector2 start, Vector2 end, Vector2 tri1, Vector2 tri2, Vector2 tri3, float radius, ref Vector2 intersectionPt)
        {
            // Only the end point is checked against the edges and vertices; an end fully inside a
            // large triangle, farther than radius from every edge, is not reported.
            if (start == end)
                return false;

            //check for collisions with the sides of the triangle
            if (CollidePtToLineSegment(end, tri1, tri2, radius, ref intersectionPt))
                return true;
            if (CollidePtToLineSegment(end, tri2, tri3, radius, ref intersectionPt))
                return true;
            if (CollidePtToLineSegment(end, tri3, tri1, radius, ref intersectionPt))
                return true;

            Vector2 diffVec = tri1 - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = tri1;
                return true;
            }

            diffVec = tri2 - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = tri2;
                return true;
            }

            diffVec = tri3 - end;
            if (diffVec.Length() < radius)
            {
                intersectionPt = tri3;
                return true;
            }

            //no collision if we make it here!
            return false;
        }
        /// <summary>
        /// Sweeps a circle of rayRadius from start to end against a circle; widening circleRadius
        /// by rayRadius turns this into a point-versus-circle test. collisionPt is never written.
        /// </summary>
        public static bool CollideRayToCircle(Vector2 start, Vector2 end, float rayRadius, Vector2 circleCenter, float circleRadius, ref Vector2 collisionPt)
        {
            if (start == end)
                return false;

            circleRadius += rayRadius;

            Vector2 sub = start - circleCenter;
            if (sub.LengthSquared() < circleRadius * circleRadius)
                return true;

            //quadratic equation
            float a = (end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y);
            float b = 2 * (((end.X - start.X) * (start.X - circleCenter.X))
                + ((end.Y - start.Y) * (start.Y - circleCenter.Y)));
            float c = circleCenter.X * circleCenter.X + circleCenter.Y * circleCenter.Y;
            c += start.X * start.X + start.Y * start.Y;
            c -= 2 * (circleCenter.X * start.X + circleCenter.Y * start.Y);
            c -= circleRadius * circleRadius;
            float equationResult = (b * b) - 4 * a * c;
            if (equationResult < 0)
                return false;

            float rtSquare = (float)Math.Sqrt(equationResult);
            //first check to see if there's a collisin
            //top half of the quadratic solution
            float t = (-b + rtSquare) / (2 * a);
            if (t >= 0 && t <= 1)
            {
                return true;
            }

            //bottom half 
            t = (-b - rtSquare) / (2 * a);
            if (t >= 0 && t <= 1)
            {
                return true;
            }



            //now we need to test the edge cases for t
            //if the end point is inside the circle, we collided
            if ((end - circleCenter).LengthSquared() < circleRadius * circleRadius)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Overloaded static collision to determine if a point occurs on a line within the specified tolerance (radius)
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="radius"></param>
        /// <param name="intersectionPt"></param>
        /// <returns>True if collision detected, false otherwise</returns>
        public static bool CollidePtToLineSegment(Vector2 pt, Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt)
        {
            //check perpendicularlity
            //vector u = (x2-x1, y2-y1)
            //vector v = (x-x1, y-y1)
            //dot product should = 0 for perpendicular

            //turn vector v into vector w to make thinking about this easier
            //vector of ray
            Vector2 w = end - start;

            //length of ray
            float rayLength = w.Length();

            //vector of ray, normalized
            w.Normalize();

            //dot product gives us the length traveled along our ray of the intersecting point
            float distCalc = Vector2.Dot(w, (pt - start));

            //if the intersecting point is not contained within the ray, it can't collide
            if (distCalc < 0 || distCalc > rayLength)
                return false;

            //multiply the distance traveled to find the perpendicular intersecting point
            intersectionPt = start + w * distCalc;
            Vector2 testLengthVec = pt - intersectionPt;
            if (testLengthVec.Length() < radius)
            {
                return true;
            }
            return false;

        }
        public static bool CollideLineSegments(Vector2 pt1, Vector2 pt2, Vector2 pt3, Vector2 pt4, ref Vector2 intersectionPt)
        {
            // Zero denominator means parallel or collinear segments, which are reported as not
            // intersecting, even when overlapping.
            float denom = ((pt4.Y - pt3.Y) * (pt2.X - pt1.X) - (pt4.X - pt3.X) * (pt2.Y - pt1.Y));
            if (denom == 0f)
                return false;
            float uA = (pt4.X - pt3.X) * (pt1.Y - pt3.Y) - (pt4.Y - pt3.Y) * (pt1.X - pt3.X);
            uA = uA/denom;

            float uB = (pt2.X - pt1.X) * (pt1.Y - pt3.Y) - (pt2.Y - pt1.Y) * (pt1.X - pt3.X);
            uB = uB/denom;

            // uA and uB are the fractions along each segment; both must lie in [0,1] for the hit
            // to be on both.
            if (uA < 0 || uA > 1 || uB < 0 || uB > 1)
                return false;

            // calculate intersection point
            intersectionPt.X = pt1.X + uA * (pt2.X - pt1.X);
            intersectionPt.Y = pt1.Y + uA * (pt2.Y - pt1.Y);
            return true;
        }
    }
}
