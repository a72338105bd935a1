using System;
using System.Linq;
using System.Windows.Media.Media3D;

namespace AlphaBetaAngles
{
    /// <summary>
    /// This class carries out calculations used to convert between core-relative coordinates to true geographic ones.
    /// There a five reference angles used
    /// Core Azimuth 
    /// Core Dip
    /// Alpha - angle of planar feature to the core line
    /// Beta -angle between plane of bedding and a second line on the plane; traditionally this line is the intersection of the foliation with the vertical plane orientated so that it is perpendicular to the drillhole. beta=0 implies that the core axis and the vertical measuring plane are parallel with the plane of bedding and hence the measured angle of bedding must be 90.  
    /// Gamma - angle used to get the maximum and minimum angles of Beta the value of beta if Alpha=90, i;e. if the foliation flattens out perpendicular to the core axis beta can be any value.
    /// Within this 3D space 
    /// A line is represented a two points (not nesc along the full length of the line)
    /// A plane is repesented by it's normal; therefore the polar corsinates of a plane is a line. From which we can also derive anngles of dip and dip direction of the plane.
    /// Aside on polar coordinates the dip is relative to the plane. With a psital in the plane plunging at 0 degress has a polar dip of 50; one at the intersection of the plane and the dip measurement direction has an angle of 90; and one which is at 90 degress to these two, therefore perpendicular to the plane would have an angle of 0 degrees; one on the other side if the plane plunging at 135 would have a polar dip of -45.
    /// Steps in calculation
    /// 1. Information provided, azimuth, dip, alpha, beta.
    /// 2- Gamma is the angle to the left and right of the core line of the point on the olane between the core axis and it's 90 degree horizon.
    /// 3: Generate the point where the core axis plunges, P
    /// 4: Refere this point to a ray originating at the origin with directional coords formed by taking the azimuth due west and in the X axis  the projection of the white vector along the X Y axis of a vector pointing due north onto the XZ plane.
    /// 5: Rotate this ray about the Y axis until it has the dip of the borehole, this ray is essentially point P.
    /// 6: Take point A as the point at which the core axis plunges at the horizon angle on the left of the core line, and point B as the one on the right.
    /// 7: We can generate point C, to generate C, take the average of A and B and then multiply each coordinate in it by cos phi cos theta cos gamma
    /// 8: Point D, generate it by moving the line CB so that it has a beta* angle. This is easier than going from P, however the beta we are provided with is relative to the plane of bedding, therefore we need to generate the beta* angle, thus the angle from the opposite on the plane is 180-the alpha angle the angle below the plane is the same. 
    /// 9: Find the cross project of CB and CD; this will essentially be the point of intersection with the horizontal and the hederal projection (small circle, great circle)
    /// 10: Generate point on a ray that traces a circle in it and is perpenicular to CBxCD;. This is essentially point E, we'll get two answers, and find the intersection of these two rays with the circle created by the projection of the rays onto the horizontal.
    /// 11: Then we find the azimuth and dips of the projected points. 
    /// 12: This is a little nasty, probably missing a few wrinkles by the look of it, but it prevails.
    /// </summary>
    public class Foliation

    {
        public Foliation()
        {
           
        }
        /// <summary>
        /// function that subscribes to above steps
        /// </summary>
        /// <param name="coreAzimuthDeg">azimuth of the core vector (only the X and Y component of this)</param>
        /// <param name="coreDipDeg">Dip of the core vector (plunge of the drill hole)</param>
        /// <param name="alphaDeg">angle between structure on core and is 90 - angle between it and core line</param>
        /// <param name="betaDeg">angle between structure on core slice and spinning around it (true rotation)</param>
        /// <param name="planeDipDir">Dip direction of plane do not want colour constraints applied to this as the null value is outside of the colour range, but also can have two answers one on each side so caller should check for both.</param>
        /// <param name="planeDip">Dip of plane  do not want colour constraints applied to this as the null value is outside of the colour range</param>
        /// <returns>whether function succesful or not.</returns>
        public static bool GeneratePlane( double coreAzimuthDeg, double coreDipDeg, double alphaDeg, double betaDeg, out double planeDipDir, out double planeDip )
        {
            // -999 is the sentinel left in both outputs whenever the method returns false, so
            // callers must check the return value before using them.
            planeDip = -999;
            planeDipDir = -999; 
            // Inputs outside these ranges return false before any vector maths; the bounds are
            // inclusive, so an azimuth of 360 or a beta of 360 is accepted.
            if( coreAzimuthDeg < 0  || coreAzimuthDeg > 360 )
            {
                return false;
            }
            if( coreDipDeg < -90 || coreDipDeg > 90 )
            {
                return false;
            }
            if( alphaDeg < 0 ||alphaDeg > 90 )
            {
                return false;
            }
            if( betaDeg < 0 || betaDeg > 360 )
            {
                return false;
            }

            // set the gamma to the required angle
            double gammaDeg = 90 - alphaDeg;
            //convert angles into radians and make angle maths start at East 
            double Theta = DegreeToRadian( coreAzimuthDeg);
            double phi = DegreeToRadian( coreDipDeg);
            double alpha = DegreeToRadian( alphaDeg);
            double beta = DegreeToRadian( betaDeg);
            double gamma = DegreeToRadian( gammaDeg);
       
            // generate the pole to the plane for the dip and azimuth of the core line this will need to be refereced back later

            Vector3D pointP = GeneratePointP( Theta, phi);

            // point a and B represet the points on the surface when gamma angle is added
            Vector3D pointA = GeneratePointA( Theta, phi, gamma);
            Vector3D pointB = GeneratePointB( Theta, phi, gamma);

            // find the width between pointA and B
            double lengthArc = System.Math.Sin( gamma);

            // find point c on the core axis scaled by cos gamma
            Vector3D pointC = GeneratePointC( pointA, pointB, phi, Theta, gamma);

            // find point d by moving the line Bc to the angle beta from the bedding
            Vector3D pointD = GeneratePointD( beta, pointB, pointC);

            // dot product of CB and D, used to solve for point E

            Vector3D divisor = pointB - pointC;
            double dotProduct = Vector3D.DotProduct( divisor, pointD);

            
            Vector3D pointEShort;
            Vector3D pointElong;
            Vector3D Elimited;
            Vector3D EShort;
            Vector3D ELong;
            try
            {
                // then skip the above and go straight for point E
                pointEShort = GeneratePointE( pointB, pointC, pointD, dotProduct );
                
                Elimited = pointEShort - pointD;
                Elimited.Normalize();
                // The offset from D is scaled by sin gamma times sin beta, so beta 0 or 180 gives
                // a zero offset and both E points collapse onto D.
                EShort = Vector3D.Multiply( lengthArc * System.Math.Sin( beta), Elimited);
                pointElong = pointD + EShort;
                pointEShort = pointD - EShort;

            }
            catch( DivideByZeroException e )
            {
                // Only alpha exactly 90 is recovered from a zero denominator; any other degenerate
                // geometry makes the method return false.
                if( alphaDeg == 90 )
                {
                    pointElong = pointP;
                    pointEShort = pointP;
                    EShort = new Vector3D( 0, 0, 0);  // boringly 90 degree angles can be anything because beta loses relevance 
                }
                else
                {
                    return false;
                }
            }

            // this is all fine and dandy we have the projection of the point into the horizontal plane; however we need to project this back onto the plane 

            // then we can find the two solutions

            // then we need to figure out if the solutions should be exchanged as to which is short and long matter due to these parts of the spiral projecting out into the line separately differences in orientation means that the points could jump over the pole or not.

            double poleAzimuthLow = GetAzimuth( pointD, Vector3D.Multiply( -1, EShort));
            // The two candidate pole azimuths come from stepping either way along the offset from
            // D.
            double poleAzimuthHigh = GetAzimuth( pointD, EShort);

            // can get the points on the line through point elong for positive dip
            double strikeLowHigh = GetDip( pointElong);
            double strikeLowLow = GetDip( pointEShort);

            double AzimuthHighHigh = GetAzimuth( pointElong, pointC);
            double AzimuthLowHigh = GetAzimuth( pointB, pointC);

            double diffLowHigh = AzimuthHighHigh - AzimuthLowHigh;

            double diffCoreToLowHigh = coreAzimuthDeg - poleAzimuthLow;

            // L1 is true when the core azimuth lies 0 to 90 degrees clockwise of the low pole
            // azimuth, including the wrap past north.
            bool L1 = ( diffCoreToLowHigh > 0 && diffCoreToLowHigh <= 90 ) || ( diffCoreToLowHigh <= -270 && diffCoreToLowHigh > -360 );
            
            // L2 is true when the E-long direction lies within 180 degrees clockwise of the B
            // direction, measured around C, including the wrap past north.
            bool L2 = ( diffLowHigh > 0 && diffLowHigh <= 180 ) || ( diffLowHigh <= -180 && diffLowHigh > -360 );

            // Picks one of the two pole candidates from the sign of the core dip, which half of
            // the circle beta is in, and L1 or L2.
            double poleAzimuth = GetPoleAzimuth( coreDipDeg, betaDeg, poleAzimuthLow, poleAzimuthHigh, L1, L2);                      

            //flip the dip direction if this is a positive angle
            
            double dipDir = strikeLowLow > 0 ? ( ( poleAzimuth + 180 ) % 360 ) : poleAzimuth;
            // Dip is 90 minus the absolute elevation of E-short, so an elevation of 30 either way
            // gives a plane dip of 60.
            planeDip = 90 + ( strikeLowLow > 0 ? -1 * strikeLowLow : strikeLowLow);

            // The result is turned half a circle again, so it differs from the pole azimuth by 0
            // or 180 depending on the sign of strikeLowLow.
            planeDipDir = ( dipDir + 180 ) % 360 ;            
            return true; 
        }

        /// <summary>
        /// Unit vector with X east, Y north, Z up; azimuth is measured clockwise from north, so
        /// azimuth 90, dip 0 gives (1, 0, 0).
        /// </summary>
        private static Vector3D GeneratePointP( double azimuth, double dip )
        {
            return new Vector3D( System.Math.Sin( azimuth ) * System.Math.Cos( dip ),
                   System.Math.Cos( azimuth ) * System.Math.Cos( dip ),
                   System.Math.Sin( dip ) );
        }

        private static Vector3D GeneratePointA( double azimuth, double dip, double gamma )
        {
            // A and B lie on the same vertical plane as the core, gamma above and below its
            // plunge.
            return GeneratePointP( azimuth, dip + gamma );            
        }

        private static Vector3D GeneratePointB( double azimuth, double dip, double gamma )
        {
            return GeneratePointP( azimuth, dip - gamma );             
        }
        private static double DegreeToRadian( double angle )
        {
            return System.Math.PI * angle / 180.0;
        }

        /// <summary>
        /// Take the average of the coordinates of the two points and use this value to determine the coordinates of a new point.
        /// This new point is the result of multiplying each coordinate by cos θ·cos φ·cos γ.
        /// Now turn the line segment CD, ccw (if the core is pointing in the direction of the overturned limb, cw otherwise) by an angle β". 
        /// To determine β" use the relationship cot a = cos β" cot α, (1983) or its inverse cos β" = tan a cot α. 
        /// This choice of β" establishes an angle β between the plane ABCD and the plane EDA. 
        /// </summary>
        private static Vector3D GeneratePointC( Vector3D A, Vector3D B, double phi, double theta, double gamma )
        {
            // The midpoint of A and B is computed but not used; the returned point is P scaled by
            // cos gamma.
            Vector3D result = A + B;
            result *= 0.5;
           
            Vector3D result2 = new Vector3D();
             result2.Z = System.Math.Sin( phi ) * System.Math.Cos( gamma );
            result2.Y = System.Math.Cos( theta ) * System.Math.Cos( phi ) * System.Math.Cos( gamma );
            result2.X = System.Math.Sin( theta ) * System.Math.Cos( phi ) * System.Math.Cos( gamma );

            return result2;
        }

        private static Vector3D GeneratePointD( double beta, Vector3D B, Vector3D C )
        {
            // Moves from C toward B by cos beta of the CB length, so beta 90 puts D on C and beta
            // 180 reflects B through C.
            return C + System.Math.Cos( beta ) * (B-C);         }

        /// <summary>
        /// Solves for a point on the line where the plane through D normal to CB meets the second
        /// plane in the system; it picks X, then Y as the free coordinate, by whichever
        /// denominator is usable, else it steps along the line itself.
        /// </summary>
        private static Vector3D GeneratePointE( Vector3D B, Vector3D C, Vector3D D, double BCD  )
        {
           
            bool column1nonZero = false;
            bool column2nonZero = false;

            double line1or2CalcX = 0;
            double line1or2CalcY = 0;

            double line3CalcX = 0;
            double line3CalcY = 0;

            double denom = ( C.Y * ( B.Z - C.Z ) - C.Z * ( B.Y - C.Y ));

            // A denominator counts as usable only when its magnitude is between 0.0001 and 10000;
            // outside that band the next coordinate is tried.
            column1nonZero = System.Math.Abs(denom)> 0.0001 && System.Math.Abs(denom) < 10000 ;
            if ( column1nonZero  )
            {
                line1or2CalcX = - 1 * ( C.X * ( B.Z - C.Z ) - C.Z * ( B.X - C.X ) ) / ( denom );

                line1or2CalcY = -1 * (C.Z * BCD - C.LengthSquared * (B.Z - C.Z)) / (denom);

                line3CalcX = (C.X * (B.Y - C.Y) - C.Y * (B.X - C.X)) / (denom);

                line3CalcY = (C.Y * BCD - C.LengthSquared * (B.Y - C.Y)) / (denom);
            }
            else
            {
                denom = ( C.X * ( B.Z - C.Z ) - C.Z * ( B.X - C.X ));

                // Only an exactly zero second denominator throws; the caller turns this into the
                // alpha 90 case or a failure.
                if ( denom == 0 )
                {
                    throw new DivideByZeroException( "Denominator is zero" );
                }
                column2nonZero = System.Math.Abs(denom)> 0.0001 && System.Math.Abs(denom) < 10000 ;

                line1or2CalcX = -1 * ( C.Y * ( B.Z - C.Z ) - C.Z * ( B.Y - C.Y ) ) / ( denom );

                line1or2CalcY = -1 * (C.Z * BCD - C.LengthSquared * (B.Z - C.Z)) / (denom);

                line3CalcX = ( C.Y * ( B.X - C.X ) - C.X * ( B.Y - C.Y ) ) / ( denom );

                line3CalcY = (C.X * BCD - C.LengthSquared * (B.X - C.X)) / (denom);
            }

            // this is all fine and dandy we have the projection of the point into the horizontal plane; however we need to project this back onto the plane 

            Vector3D result = new Vector3D( );
            if ( column1nonZero )
            {
                result.X = D.X + 1;
                result.Y = line1or2CalcX * result.X + line1or2CalcY;
                result.Z = line3CalcX * result.X + line3CalcY;
            }
            else
                if ( column2nonZero )
                {
                    result.Y = D.Y + 1;
                    result.X = line1or2CalcX * result.Y + line1or2CalcY;
                    result.Z = line3CalcX * result.Y + line3CalcY;
                }
                else
                {
                    // Neither denominator is usable: E steps from D, which lies on both planes, along
                    // their line of intersection, the cross product of C and CB.
                    result = D + new Vector3D( C.Y * ( B.Z - C.Z ) - C.Z * ( B.Y - C.Y ), C.Z * ( B.X - C.X ) - C.X * ( B.Z - C.Z ), C.X * ( B.Y - C.Y ) - C.Y * ( B.X - C.X ) );
                }
            return result;         
        }

        /// <summary>
        /// Bearing from V2 to V1 in degrees clockwise from north, range 0 to 360; for a difference
        /// of (1, 1) it gives 90 - 45 = 45.
        /// </summary>
        private static double GetAzimuth( Vector3D V1, Vector3D V2 )
        {
            Vector3D crossProduct = V1 - V2;

            double azimuth;
            if ( crossProduct.X < 0 )
            {
                azimuth = 270 - System.Math.Atan( crossProduct.Y / crossProduct.X ) * 180 / System.Math.PI;
            }
            else if ( crossProduct.X > 0 )
            {
                azimuth = 90 - System.Math.Atan( crossProduct.Y / crossProduct.X ) * 180 / System.Math.PI;
            }
            else
            {
                // A difference with zero east component points due north or south; equal Y values
                // also fall to 180.
                azimuth = ( V1.Y > V2.Y ) ? 0 : 180;
            }
            return azimuth;
        }

        private static double GetDip( Vector3D V )
        {
            // Elevation angle of V above the horizontal in degrees, positive upward; a zero vector
            // yields NaN.
            return System.Math.Atan( V.Z / System.Math.Sqrt( System.Math.Pow( V.X, 2 ) + System.Math.Pow( V.Y, 2 ) ) ) * 180 / System.Math.PI;
        }

        private static double GetPoleAzimuth( double coreDipDeg, double beta, 
            double fTheta, double gTheta, bool l1, bool l2)
        {
            double poleAzimuth;
            // The horizontal-core case chooses with L1, while inclined cores use L2 with the
            // choice inverted between up and down holes.
            if ( coreDipDeg == 0 )
            {
                if ( beta < 180 )
                {

                    poleAzimuth = l1 ? fTheta : gTheta;
                }
                else
                {

                    poleAzimuth = l1 ? gTheta : fTheta;
                }
            }
            else
            {
                if ( coreDipDeg < 0 )
                {
                    if ( beta < 180 )
                    {

                        poleAzimuth = l2 ? fTheta : gTheta;
                    }
                    else
                    {

                        poleAzimuth = l2 ? gTheta : fTheta;
                    }
                }
                else
                {
                    if ( beta < 180 )
                    {
                        poleAzimuth = l2 ? gTheta : fTheta;
                    }
                    else
                    {
                        poleAzimuth = l2 ? fTheta : gTheta;
                    }
                }
            }
            return poleAzimuth;
        }   
    }
}
