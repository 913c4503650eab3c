// Stand-in for the cross-promotion settings service (LormeTix.CrossPromotion.CrossPromotionController): remote switches, all off.
namespace LormeTix.CrossPromotion
{
    public class CrossPromotionController
    {
        static CrossPromotionController current;

        public static CrossPromotionController instance
        {
            get
            {
                if (current == null) current = new CrossPromotionController();
                return current;
            }
        }

        public bool EnableCrossPromotion = false;
        public int EnableBannerOnSetting = 0;
        public int EnableVideoOnEndgame = 0;
    }
}
