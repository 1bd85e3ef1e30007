/*
 * The kinds of board pieces. The hammer takes Portal1 to Portal4 as a range, so they stay together.
 */
public enum TipoToken
{
    Token, Gate, Imp, Portal1, Portal2, Portal3, Portal4, Rock
}
