/// <summary>  
/// Line hold some data about a line in a MonoBehaviour Text.  
/// </summary>  
/// <remarks>  
///   
/// A line has 6 vertices per glyph.  
///   
/// We use this data to help us make calculations for affecting certain lines in the text,  
/// or for processing only certain line (useful for alignment)  
///   
/// </remarks>  
public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;

    /// <summary>
    /// The vertex range assumes 6 vertices per character. For example, start 12 with length 3 gives
    /// vertices 12 to 29, which is 18 vertices.
    /// </summary>
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    /// <summary>  
    /// Start vertex index in vertexStream  
    /// </summary>  
    public int StartVertexIndex
    {
        get
        {
            return _startVertexIndex;
        }
    }

    /// <summary>  
    /// Last vertex index in vertex stream  
    /// </summary>  
    public int EndVertexIndex
    {
        get
        {
            return _endVertexIndex;
        }
    }

    /// <summary>  
    /// Number of vertices to be hold inside _endVertexIndex - _startVertexIndex + 1  
    /// </summary>  
    public int VertexCount
    {
        get
        {
            return _vertexCount;
        }
    }
}
