namespace AudienceNetwork
{
    /**
	 * Instances of AdPosition describe the positioning of the ad in the app.
	 */
    public enum AdPosition
    {
        /** No positioning - manually set the ad position by either modifying the adView's frame or modifying its x and y properties.*/
        CUSTOM = 0,
        /** Position the ad centered at the top of the view.*/
        TOP = 1,
        /** Position the ad centered at the bottom of the view.*/
        BOTTOM = 2
    }
}
