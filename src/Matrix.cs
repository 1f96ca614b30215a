/*
 * Builds one 4x4 matrix that carries points in rect from onto rect to, either by scaling and
 * translating or by translating only. With scaling, a point p maps to (p - from.Min()) * scale +
 * to.Min(), each axis with its own ratio, so no shear is added.
 */
using UnityEngine;

/// <summary>
/// Types for manipulation of Matricies.
/// </summary>
public static class Matrix
{
    /// <summary>
    /// Creates a transform that transforms everything inside of the rectangle 'from' to the rectangle 'to' with no shearing
    /// </summary>
    /// <param name="doScale">Defaults to true. If false, then the matrix only applies the required translation to move from one spot to another.</param>
    public static Matrix4x4 RectTransformMatrix( Rect from, Rect to, bool doScale = true ) {
        var translateDelta = to.Min() - from.Min(); //First we shift everything to its final position

        if( doScale ) {
            // from needs nonzero width and height, or the ratio divides by zero; z scale stays 1.
            var scaleChange = new Vector3( to.width / from.width, to.height / from.height, 1 ); //Next we scale everything relatively to the output space

            var translateToOrigin = Matrix4x4.TRS( -from.Min(), Quaternion.identity, Vector3.one ); //We translate everything to be within the context of the rect, so that when we scale it it isn't out of place
            var scale = Matrix4x4.TRS( Vector2.zero, Quaternion.identity, scaleChange ); //Then we scale it
            var translateBack = Matrix4x4.TRS( translateDelta + from.Min(), Quaternion.identity, Vector3.one ); //Then we shift it back into where we want it to be relative to the other rect to obtain the RectTransform that we want
            // Applied right to left: for from (0,0,10,10) and to (100,50,20,5), scale is (2,0.5),
            // and (10,10) becomes (10,10), then (20,5), then (120,55).
            return translateBack * scale * translateToOrigin;
        } else {
            return Matrix4x4.TRS( translateDelta, Quaternion.identity, Vector3.one ); //Minimal translation necessary to move it from one rect to the next if scale is not required.
        }
    }
}
