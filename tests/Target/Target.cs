using System;

namespace Target
{
    public class Calculator
    {
        // DivideByZeroException for b == 0.
        public int Divide(int a, int b)
        {
            return a / b;
        }

        // NullReferenceException for null.
        public string Upper(string text)
        {
            return text.ToUpper();
        }

        // Not testable: the sandbox warns and skips it.
        public void Pointer(IntPtr pointer)
        {
        }

        // Writes more than a pipe holds.
        public void Chatter(bool loud)
        {
            if (loud)
                Console.Write(new string('x', 1 << 17));
        }

        // ArgumentNullException for null, a type that does not count by default.
        public void Check(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
        }
    }

    public class Box<T>
    {
        public string Show(T value)
        {
            return value.ToString();
        }
    }

    public static class Tools
    {
        public static int Length(string text)
        {
            return text.Length;
        }
    }
}
