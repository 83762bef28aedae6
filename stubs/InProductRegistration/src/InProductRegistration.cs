// Stands in for the in-product registration screens (InProductRegistration) (namespace InProductRegistration): a plain
// stand-in for the product's screen/service assembly that the features bridge (040) drives. Activation needs the
// licence server, which is not here: like a licence server that refuses, it fails (a non-zero result).
namespace InProductRegistration
{
    public static class RegistrationMgr
    {
        /// <summary>Result of the activation: 0 when the product was activated.</summary>
        public const int ActivationRefused = 1;

        public static int ActivateProduct()
        {
            return ActivationRefused;
        }
    }
}
