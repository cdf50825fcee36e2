namespace ZenveFen.CncWood
{
    /// <summary>
    /// None is first, so a default value means no operation. Each member name is shown as it
    /// stands, and the XML comments give the meaning of each code.
    /// </summary>
    public enum ComponentOperationType
    {
        // ReSharper disable once InconsistentNaming
        None,

        /// <summary>
        /// Surjekt function
        /// </summary>
        SZ,

        /// <summary>
        /// Kerve
        /// </summary>
        KN,

        /// <summary>
        /// Peak point cutting
        /// </summary>
        PP,

        /// <summary>
        /// Peak point cutting XY for Weinmann EBT
        /// </summary>
        PPXYDepth,

        /// <summary>
        /// Pfette Saegeblatt
        /// </summary>
        PSF,

        /// <summary>
        /// Pfette Saegeblatt gekröpft
        /// </summary>
        PSG,

        /// <summary>
        /// Pfette Saegeblatt gekröpft (Referenz-Fläche: top)
        /// </summary>
        PSGRef,

        /// <summary>
        /// Pfette Saegeblatt gekröpft
        /// / Pfette Fraese gekröpft  [WEINMANN specific]
        /// </summary>
        PAF,

        /// <summary>
        /// Pfette Saegeblatt gekröpft
        /// / Pfette Fraese gekröpft  [WEINMANN specific]
        /// </summary>
        PAFRef,

        /// <summary>
        /// Panel Ziel
        /// </summary>
        PML,

        /// <summary>
        /// Text
        /// </summary>
        TXT,

        /// <summary>
        /// Nut 
        /// </summary>
        NR,

        /// <summary>
        /// Nut single
        /// </summary>
        NRSingle,

        /// <summary>
        /// CAD FR=Fräsung y 
        /// </summary>
        FRY,

        /// <summary>
        /// CAD FR=Fräsung z 
        /// </summary>
        FRZ,

        /// <summary>
        /// FR=Fräsung BOX
        /// orientation = d'X', // Länge (l), Breite (b), Tiefe (d)
        /// </summary>
        BOX,

        /// <summary>
        /// FR=Fräsung BOX
        /// orientation = eY',  // Länge (l), Breite (b), Tiefe (d)
        /// </summary>
        BOY,

        /// <summary>
        /// FR=Fräsung BOX
        /// orientation = lZ',  // Länge (l), Breite (b), Tiefe (d)
        /// </summary>
        BOZ,

        /// <summary>
        /// BO-KONT=Fräsung Quader Hundegger usw
        /// orientation = BoxOrientationType.dX',	// Länge (l), Breite (b), Tiefe (d)
        /// </summary>
        BOXMin,

        /// <summary>
        /// BO-KONT=Fräsung Quader Hundegger usw
        /// orientation = BoxOrientationType.dY',	// Länge (l), Breite (b), Tiefe (d)
        /// </summary>
        BOYMin,

        /// <summary>
        /// BO-KONT=Fräsung Quader Hundegger usw
        /// orientation = BoxOrientationType.dZ',	// Länge (l), Breite (b), Tiefe (d)
        /// </summary>
        BOZMin,

        /// <summary>
        /// Plotting
        /// </summary>
        SG,

        /// <summary>
        /// Panel Ziel längs des Panels
        /// </summary>
        MPL,

        /// <summary>
        /// Panel Ziel
        /// </summary>
        MP,

        /// <summary>
        /// Beschriftung Keil
        /// </summary>
        KB,

        /// <summary>
        /// NRYA - Nut
        /// </summary>
        NRYA,
    }
}
