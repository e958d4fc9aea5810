/*
 * Mutable record of a license state: kind, code, flags, label and detail, with unchecked getters
 * and setters. The two predicates read only the kind.
 */
namespace Glide.Engine
{
    public sealed class LicenseStatus
    {
        private LicenseState _kind;
        private int _code;
        private int _flags;
        private string _label;
        private string _detail;

        public LicenseState GetKind() { return _kind; }
        public void SetKind(LicenseState value) { _kind = value; }

        public int GetCode() { return _code; }
        public void SetCode(int value) { _code = value; }

        public int GetFlags() { return _flags; }
        public void SetFlags(int value) { _flags = value; }

        public string GetLabel() { return _label; }
        public void SetLabel(string value) { _label = value; }

        public string GetDetail() { return _detail; }
        public void SetDetail(string value) { _detail = value; }

        public bool IsLicensed()
        {
            return GetKind() == LicenseState.Licensed;
        }

        /// <summary>
        /// True for Licensed and for Trial. IsLicensed accepts Licensed alone.
        /// </summary>
        public bool IsActive()
        {
            return GetKind() == LicenseState.Licensed || GetKind() == LicenseState.Trial;
        }
    }
}
