/*
 * Checks how BillingDetailsViewModel creates the new-card and new-bank-account dialog view models
 * and adds their results. A card passes two checks in order: the dialog's LocalValidateCreditCard,
 * then the billing model's ValidateCreditCard. It is added and selected only when both set
 * ValidationStatus true.
 */
using HBServiceEngine;
using Xunit;

namespace Tests.HBServiceEngine_003
{
    // The New Credit Card / New Bank Account dialogs' view models as the billing view model joins them. The dialogs
    // (WPF) answer the first validation with their empty-field checks; here the test answers for them.
    public class NewPaymentMethodTests
    {
        [Fact]
        public void CardGoesThroughTheValidateCardSubscribersAndIsAddedAndChosen()
        {
            var billing = new BillingDetailsViewModel();
            string sentNumber = null;
            // Records the number that reaches the tokenizer check and accepts the card.
            billing.ValidateCreditCard += (s, e) => { sentNumber = e._newcreditcard.Number; e.ValidationStatus = true; };
            NewCreditCardViewModel dialog = billing.CreateNewCreditCardViewModel();
            dialog.LocalValidateCreditCard += (s, e) => e.ValidationStatus = true;
            // Typed as CardNumber in the dialog; the assert below shows it arrives at the
            // subscriber as Number.
            dialog.NewCreditCard.CardNumber = "4111111111111111";   // the dialog's number box
            dialog.NewCreditCard.NameOnCard = "Robert Sailor";

            dialog.AddNewCreditCardCommand.Execute(null);

            Assert.Equal("4111111111111111", sentNumber);
            // The list holds exactly one card, and it is the dialog's own instance, which is also
            // the selected card.
            Assert.Same(dialog.NewCreditCard, Assert.Single(billing.BillingDetails.CreditCards));
            Assert.Same(dialog.NewCreditCard, billing.BillingDetails.SelectedCreditCard);
            Assert.Equal(PAYMENT_TYPE.PAYMENT_TYPE_CC, billing.PaymentType);
        }

        [Fact]
        public void RefusedCardIsNotAdded()
        {
            var billing = new BillingDetailsViewModel();
            int validated = 0;
            // Both flags are captured by the handlers, so one dialog can be run twice with
            // different outcomes.
            bool gatewayAccepts = false;
            billing.ValidateCreditCard += (s, e) => { validated++; e.ValidationStatus = gatewayAccepts; };
            NewCreditCardViewModel dialog = billing.CreateNewCreditCardViewModel();
            bool fieldsFilled = false;
            dialog.LocalValidateCreditCard += (s, e) => e.ValidationStatus = fieldsFilled;

            // With the local check false, ValidateCreditCard is never raised, so validated stays
            // 0.
            dialog.AddNewCreditCardCommand.Execute(null);      // an empty field: the card never reaches the tokenizer
            Assert.Equal(0, validated);

            fieldsFilled = true;
            dialog.AddNewCreditCardCommand.Execute(null);      // the tokenizer refuses it
            Assert.Equal(1, validated);
            // A card refused by the second check leaves the list empty and the selection null.
            Assert.Empty(billing.BillingDetails.CreditCards);
            Assert.Null(billing.BillingDetails.SelectedCreditCard);
        }

        [Fact]
        public void BankAccountIsAddedAndChosenOnlyWhenItsFieldsPass()
        {
            var billing = new BillingDetailsViewModel();
            // Preset to CC so the switch to ECHECK at the end can be seen.
            billing.PaymentType = PAYMENT_TYPE.PAYMENT_TYPE_CC;
            NewBankAccountViewModel dialog = billing.CreateNewBankAccountViewModel();
            // With no ValidateECheck subscriber, the command refuses the account.
            dialog.AddNewECheckCommand.Execute(null);           // no dialog answered: refused
            Assert.Empty(billing.BillingDetails.EChecks);

            dialog.ValidateECheck += (s, e) => e.ValidationStatus = e._echeck.RoutingNumber.Length > 0;
            dialog.NewECheck.AccountNumber = "000123456789";
            dialog.NewECheck.BankName = "Harbour Bank";
            dialog.AddNewECheckCommand.Execute(null);           // empty routing number: refused
            Assert.Empty(billing.BillingDetails.EChecks);

            dialog.NewECheck.RoutingNumber = "021000021";
            dialog.AddNewECheckCommand.Execute(null);
            Assert.Same(dialog.NewECheck, Assert.Single(billing.BillingDetails.EChecks));
            // The chosen account is read from the billing model itself, not from BillingDetails.
            Assert.Same(dialog.NewECheck, billing.SelectedECheck);
            Assert.Equal(PAYMENT_TYPE.PAYMENT_TYPE_ECHECK, billing.PaymentType);
        }
    }
}
