namespace Glide.Engine
{
    // What LicenseManager.GetLicenseStatus found; Trial and Licensed may guide.
    public enum LicenseState
    {
        /// <summary>
        /// Values follow declaration order. Only Trial and Licensed count as active in
        /// LicenseStatus.IsActive.
        /// </summary>
        Trial,
        TrialExpired,
        Invalid,
        Licensed,
        OfflineExpired
    }
}
