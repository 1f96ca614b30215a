using UnityEngine;

internal class Bez2D
{
    public Bez2D(Vector2 controlPoint1, Vector2 controlPoint2)
    {
        this.Init(new Vector2(0, 0), new Vector2(1, 1), controlPoint1, controlPoint2);
    }

    public Bez2D(Vector2 start, Vector2 end, Vector2 controlPoint1, Vector2 controlPoint2)
    {
        this.Init(start, end, controlPoint1, controlPoint2); 
    }

    void Init(Vector2 start, Vector2 end, Vector2 controlPoint1, Vector2 controlPoint2)
    {
        float ax = start.x;
        float ay = start.y;
        float bx = controlPoint1.x;
        float by = controlPoint1.y;
        float cx = controlPoint2.x;
        float cy = controlPoint2.y;
        float dx = end.x;
        float dy = end.y;

        // This function is defined as: B(t) = A(1-t)^3 + C3t(1-t)^2 + B3t^2(1-t) + Dt^3      Where 0 <= t <= 1
        this.A = dx - 3 * cx + 3 * bx - ax;
        this.B = 3 * cx - 6 * bx + 3 * ax;
        this.C = 3 * bx - 3 * ax;
        this.D = ax;

        this.E = dy - 3 * cy + 3 * by - ay;
        this.F = 3 * cy - 6 * by + 3 * ay;
        this.G = 3 * by - 3 * ay;
        this.H = ay;
    }

    static public float bezierLengthPrecision = 100;

    public static int refinementIterations = 5;
    public static float veryLargeNumber = 10000000;

    public float BezierFunction(float x)
    {
        // Step one, get an initial guess as to t...
        float t = x;

        //First refine the guess a little.
        for (int i = 0; i < refinementIterations; ++i) {
            // Get the x coordinate for the guess
            float new_x = this.xFromT(t);
            // Get the derivative at this coordinate
            float derivative = this.slopeFromT(t);
            // Set the deriviative to be a reasonable range (prevent divide by zero errors or near zero multiplications)
            derivative = Mathf.Clamp(derivative, -veryLargeNumber, veryLargeNumber);
            // Refine the guess for t
            t -= (new_x - x) * derivative;
            t = Mathf.Clamp(t, 0, 1);
        }

        // Took the tip from here: http://stackoverflow.com/a/10800564/1048862
        return this.yFromT(t);
    }

    // Gets dt/dx at t: the inverse of the first derivative of x with respect to t.
    public float slopeFromT(float t)
    {
        return 1.0f / (3.0f * this.A * t * t + 2.0f * this.B * t + this.C);
    }

    // x = At^3 + Bt^2 + Ct + D
    // Does not verify bounds!
    public float xFromT(float t)
    {
        return this.A * (t * t * t) + this.B * (t * t) + this.C * t + this.D;
    }

    // y = Et^3 + Ft^2 + Gt + H
    // Does not verify bounds!
    public float yFromT(float t)
    {
        return this.E * (t * t * t) + this.F * (t * t) + this.G * t + this.H;
    }

   
    float A;
    float B;
    float C;
    float D;
    float E;
    float F;
    float G;
    float H;
}
