namespace ObneZa.midenor
{
    /// <summary>
    /// The dimension an attack or a defense works in. The values index the rows and columns of the
    /// AttackDimension raster and the ResistDimension table (5 entries).
    /// The raster of AttackDimension names the dimensions by their older names (Dim*), the combat code
    /// by the newer ones; both name the same values (the fifth dimension is only known by its old name).
    /// </summary>
    public enum AttackDimensionType
    {
        None = 0,
        Physical = 1,
        Ray = 2,
        Spectral = 3,
        DimStruct = 4,

        /// <summary>
        /// The old names are aliases with equal values, so a switch cannot list both DimMP and
        /// Physical as cases.
        /// </summary>
        DimOff = None,
        DimMP = Physical,
        DimMeta = Ray,
        DimQuant = Spectral
    }
}
