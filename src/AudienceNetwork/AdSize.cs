namespace AudienceNetwork
{
    /**
	 * Instances of AdSize specify the size of an adView ad.
	 *
	 * The CUSTOM sizes such as BANNER_HEIGHT_50, BANNER_HEIGHT_90 and RECTANGLE_HEIGHT_250 will
	 * not have their height modified in iOS. This is to ensure that the creative is not blurry.
	 * In the case when the width is higher than the screen width, the ad will be centered.
	 */
    public enum AdSize
    {
        /** The 320dp x 50dp banner ad size. iOS Only*/
        BANNER_HEIGHT_50 = 0,
        /** The 728dp x 90dp banner ad size. Android and iOS iPad apps. This is a Custom size for iOS.*/
        BANNER_HEIGHT_90 = 1,
        /** The 300dp x 250dp rectangle ad size suitable for in-content ads. This is a Custom size for iOS.*/
        RECTANGLE_HEIGHT_250 = 2
    }
}
