// The vertex density and anti-aliasing width tuned for one size on screen.
public class DensityAndAliasingData
{
    public DensityAndAliasingData(float size, int vertexDensity, float aliasingWidth)
    {
        Size = size;
        VertexDensity = vertexDensity;
        AliasingWidth = aliasingWidth;
    }

    public float Size { get; private set; }

    public int VertexDensity { get; private set; }

    public float AliasingWidth { get; private set; }
}
