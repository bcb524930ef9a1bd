/*
 * Declares screen metrics (pixel size, dpi, scale) and conversions from inches to requested width
 * and height.
 */
using System;

namespace ObroZa.Services
{
    public interface IDisplay
    {
        Int32 Height { get; }
        Int32 Width { get; }
        double Xdpi { get; }
        double Ydpi { get; }
        double Scale { get; }
        double WidthRequestInInches(double inches);
        double HeightRequestInInches(double inches);
    }
}
