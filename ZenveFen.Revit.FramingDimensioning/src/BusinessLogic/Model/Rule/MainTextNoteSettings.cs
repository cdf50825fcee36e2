/*
 * Holds the main text note's formula and its general text note settings. Every non-null formula is
 * synchronized through SynchronizeSelectedWithAvailabale when assigned, including the one the
 * constructor creates. A null formula is stored without that call.
 */
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MainTextNoteSettings
    {
        private TextNoteFormula _formula;

        public MainTextNoteSettings()
        {
            Formula = new TextNoteFormula();
        }

        public TextNoteFormula Formula {
            get => this._formula;
            set
            {
                this._formula = value;
                this._formula?.SynchronizeSelectedWithAvailabale();
            }
        }

        public TextNoteGeneralSettings TextNoteSettings { get; set; } = new TextNoteGeneralSettings();
    }
}
