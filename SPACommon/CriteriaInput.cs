/*
 * Carries one named criteria input whose value is held as an untyped object, paired with an enum
 * that tells how to read it. Copies are made with Clone rather than by sharing the instance.
 */
using System;

namespace SPACommon
{
    [Serializable]
    public class CriteriaInput
    {
        private CriteriaInputType inputType;
        private object inputValue;
        private string inputName;

        public CriteriaInputType InputType
        {
            get { return this.inputType; }
            set { this.inputType = value; }
        }

        public object InputValue
        {
            get { return inputValue; }
            set { inputValue = value; }
        }

        public string InputName
        {
            get { return this.inputName; }
            set { this.inputName = value; }
        }

        /// <summary>
        /// Leaves the name and value null and the input type at its enum default until the
        /// properties are set.
        /// </summary>
        public CriteriaInput()
        {
        }

        public CriteriaInput(string inputName, CriteriaInputType inputType, object inputValue)
        {
            this.inputName = inputName;
            this.inputType = inputType;
            this.inputValue = inputValue;
        }

        public CriteriaInput Clone()
        {
            // MemberwiseClone makes a shallow copy, so if InputValue refers to a mutable object,
            // the clone and the original share that same object.
            return (CriteriaInput) this.MemberwiseClone();
        }
    }
}
