namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// Public methods return null when the value is valid, otherwise a localized message for the
    /// user.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Validates the RP value double from double possitive.
        /// </summary>
        /// <param name="rp">The rp.</param>
        /// <returns></returns>
        public static string ValidateDoubleValuePossitive(Forms.RP.RuleParameterExtended rp)
        {
            string err = null;

            // Any exception from reading the value is swallowed, and the error set before the
            // throw is returned, which is null if nothing was set.
            try
            {
                ValidateDoubleValuePossitive(rp, out err);
            }
            catch { }

            return err;
        }

        /// <summary>
        /// Validates the RP value double.
        /// </summary>
        /// <param name="rp">The rp.</param>
        /// <returns></returns>
        public static string ValidateDouble(Forms.RP.RuleParameterExtended rp)
        {
            string err = null;

            try
            {
                ValidateDouble(rp, out err);
            }
            catch { }

            return err;
        }

        /// <summary>
        /// Validates the RP value double from double possitive.
        /// </summary>
        /// <param name="rp">The rp.</param>
        /// <returns></returns>
        private static double ValidateDoubleValuePossitive(Forms.RP.RuleParameterExtended rp, out string error)
        {
            error = null;
            // The value is a sentinel passed as the fallback; getting it back means no numeric
            // value could be read, so an entered value equal to it is also reported as missing.
            double res = -9912399;
            double val = rp.GetValueDoubleFromDoubleForValidation(res);

            if (ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(val, res))
                error = Localization.GetString("messageEnterNumericValue");

            // A negative value overrides the missing-value message; zero passes as valid.
            if (val < 0)
                error = Localization.GetString("messageEnterPossitiveNumericValue");

            return val;
        }

        /// <summary>
        /// Validates the RP value double.
        /// </summary>
        /// <param name="rp">The rp.</param>
        /// <returns></returns>
        private static double ValidateDouble(Forms.RP.RuleParameterExtended rp, out string error)
        {
            error = null;
            double res = -9912399;
            double val = rp.GetValueDoubleFromDoubleForValidation(res);

            // The equality check goes through a utility helper rather than a plain comparison with
            // the sentinel.
            if (ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(val, res))
                error = Localization.GetString("messageEnterNumericValue");

            return val;
        }
    }
}
