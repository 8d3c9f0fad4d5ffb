// IDs of the colours that are not player colours. The combined list of GlobalColors holds the 12
// player colours (IDs 0 to 11), then white, black and the team colours, so White is 12. Rail and
// background are never used as an index.
public enum ColorId
{
    White = 12,
    Black,
    RailColor = 42,
    BackgroundColor
}
