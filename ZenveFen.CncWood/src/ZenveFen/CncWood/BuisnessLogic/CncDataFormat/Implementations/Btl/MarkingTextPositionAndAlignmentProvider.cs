/*
 * Maps a BTL marking's text flag and its vertical and horizontal text placement to the integer
 * code written into BTL output. The constructor fills a lookup table once with all eighteen
 * combinations. CalculateNumber builds the same kind of key from its arguments, reads the table,
 * and falls back to a fixed code when the combination is absent.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC;
using MarkingConfig = ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using System.Collections.Generic;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btl {

    /// <summary>
    /// Klasa do przeliczania teksta do numeru wpisywanego w btl w markingach
    /// </summary>
    public class MarkingTextPositionAndAlignmentProvider {
        /// <summary>
        /// Keyed by the names of the text flag, vertical and horizontal enum values joined with no
        /// separator, for example Yes, Top and Left in that order. Each value is the sum of 128, a
        /// horizontal part (Left 16, Center 32, Right 64), a vertical part (Top 2, Center 4, Below
        /// 8) and the text part, so Yes/Below/Right is 128 + 64 + 8 + 1 = 201.
        /// </summary>
        Dictionary<string, int> _positionBits;

        #region --- CONSTRUCTORS ---
        public MarkingTextPositionAndAlignmentProvider() {
            // Dictionary.Add throws on a repeated key, so every key here must stay distinct. A new
            // member in any of the three enums needs one entry per new combination, or those
            // combinations fall to the default code.
            _positionBits = new Dictionary<string, int>();
            // Every "Yes" code is one more than its "No" counterpart with the same placement, for
            // example Top/Left is 147 with text and 146 without.
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Top}{MarkingConfig.BtlMarkingHorizontalPosition.Left}", 147);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Top}{MarkingConfig.BtlMarkingHorizontalPosition.Center}", 163);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Top}{MarkingConfig.BtlMarkingHorizontalPosition.Right}", 195);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Center}{MarkingConfig.BtlMarkingHorizontalPosition.Left}", 149);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Center}{MarkingConfig.BtlMarkingHorizontalPosition.Center}", 165);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Center}{MarkingConfig.BtlMarkingHorizontalPosition.Right}", 197);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Below}{MarkingConfig.BtlMarkingHorizontalPosition.Left}", 153);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Below}{MarkingConfig.BtlMarkingHorizontalPosition.Center}", 169);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.Yes}{MarkingConfig.BtlMarkingVerticalPosition.Below}{MarkingConfig.BtlMarkingHorizontalPosition.Right}", 201);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Top}{MarkingConfig.BtlMarkingHorizontalPosition.Left}", 146);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Top}{MarkingConfig.BtlMarkingHorizontalPosition.Center}", 162);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Top}{MarkingConfig.BtlMarkingHorizontalPosition.Right}", 194);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Center}{MarkingConfig.BtlMarkingHorizontalPosition.Left}", 148);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Center}{MarkingConfig.BtlMarkingHorizontalPosition.Center}", 164);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Center}{MarkingConfig.BtlMarkingHorizontalPosition.Right}", 196);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Below}{MarkingConfig.BtlMarkingHorizontalPosition.Left}", 152);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Below}{MarkingConfig.BtlMarkingHorizontalPosition.Center}", 168);
            _positionBits.Add($"{MarkingConfig.BtlMarkingTextYesNo.No}{MarkingConfig.BtlMarkingVerticalPosition.Below}{MarkingConfig.BtlMarkingHorizontalPosition.Right}", 200);
        }
        #endregion

        #region --- PUBLIC METHODS ---
        /// <summary>
        /// Zwraca numer na podstawie wybranych opcji
        /// </summary>
        /// <param name="textYesNo">Druk tekstu</param>
        /// <param name="vertical">Pionowe położenie tekstu</param>
        /// <param name="horizontal">Poziome położenie tekstu</param>
        /// <returns>Numer do zapisu w btl na podstawie markingu</returns>
        public int CalculateNumber(MarkingConfig.BtlMarkingTextYesNo textYesNo, MarkingConfig.BtlMarkingVerticalPosition vertical, MarkingConfig.BtlMarkingHorizontalPosition horizontal) {
            // Fallback returned when the key is not in the table or the lookup throws. It equals
            // the Yes/Center/Right code, so any unknown combination is written the same way as
            // that one.
            int position = 197;
            try {

                // Built the same way as the constructor's keys, from the enum values' names. An
                // undefined value cast to one of these enums turns into its number, so its key
                // matches no entry.
                string key = $"{textYesNo}{vertical}{horizontal}";
                // ContainsKey guards the indexer, which would throw KeyNotFoundException on a
                // missing combination.
                if (_positionBits.ContainsKey(key)) {
                    position = _positionBits[key];
                }

            } catch  {

            }
            
            return position;
        }
        #endregion
    }
}
