// Stands in for the launch monitor's ball-flight computation: a plain model of a golf ball in still air (gravity,
// drag, lift from spin, spin slowly decaying), then a roll along the ground that the landing speed, the descent
// angle and the remaining backspin decide.
using System.Collections.Generic;
using DalviRelWrapper;
using UnityEngine;

namespace Security
{
    internal static class FlightModel
    {
        private const float Mass = 0.04593f;
        private const float Radius = 0.021335f;
        private const float AirDensity = 1.225f;
        private const float Gravity = 9.81f;
        private const float Step = 0.002f;
        private const int StepsPerPoint = 10;
        private const float SpinDecaySeconds = 25f;
        private const float MaxFlightSeconds = 30f;
        private const float RollFriction = 0.06f;
        private const float MphToMetresPerSecond = 0.44704f;
        private const float MetresToYards = 1.09361f;
        private const float RpmToRadPerSecond = 2f * Mathf.PI / 60f;

        /// <summary>Backspin is read as a magnitude, whatever its sign; positive side spin curves the
        /// ball to the right, as does a positive horizontal angle.</summary>
        internal static RIPEShotResultType Fly(RIPESpeedParamsType speed, RIPESpinParamsType spin)
        {
            float launch = speed.launchAngle * Mathf.Deg2Rad;
            float direction = speed.horizontalAngle * Mathf.Deg2Rad;
            float backSpin = Mathf.Abs(spin.backSpin);
            var right = new Vector3(Mathf.Cos(direction), 0f, -Mathf.Sin(direction));
            var velocity = speed.totalSpeed * MphToMetresPerSecond *
                           new Vector3(Mathf.Cos(launch) * Mathf.Sin(direction), Mathf.Sin(launch), Mathf.Cos(launch) * Mathf.Cos(direction));
            var spinVector = (-backSpin * right + spin.sideSpin * Vector3.up) * RpmToRadPerSecond;
            float k = 0.5f * AirDensity * Mathf.PI * Radius * Radius / Mass;

            var position = Vector3.zero;
            var points = new List<Vector3> { position };
            float time = 0f, maxHeight = 0f;
            for (int step = 1; ; step++)
            {
                float ballSpeed = velocity.magnitude;
                var omega = spinVector * Mathf.Exp(-time / SpinDecaySeconds);
                float spinFactor = ballSpeed > 0f ? Radius * omega.magnitude / ballSpeed : 0f;
                var acceleration = -k * (0.24f + 0.18f * spinFactor) * ballSpeed * velocity + Gravity * Vector3.down;
                var magnus = Vector3.Cross(omega, velocity);
                if (magnus.sqrMagnitude > 0f)
                    acceleration += k * 0.54f * Mathf.Pow(spinFactor, 0.4f) * ballSpeed * ballSpeed * magnus.normalized;
                velocity += acceleration * Step;
                var next = position + velocity * Step;
                if (next.y <= 0f && velocity.y < 0f || time >= MaxFlightSeconds)
                {
                    float f = next.y < 0f ? position.y / (position.y - next.y) : 1f;
                    position += (next - position) * f;
                    time += Step * f;
                    break;
                }
                position = next;
                time += Step;
                maxHeight = Mathf.Max(maxHeight, position.y);
                if (step % StepsPerPoint == 0) points.Add(position);
            }
            points.Add(position);

            float landingSpeed = new Vector2(velocity.x, velocity.z).magnitude;
            float descent = Mathf.Atan2(-velocity.y, landingSpeed) * Mathf.Rad2Deg;
            float bite = backSpin * Mathf.Exp(-time / SpinDecaySeconds) * 0.0004f;
            float rollSpeed = Mathf.Max(0f, landingSpeed * 0.45f * (1f - descent / 90f) - bite);

            var measured = spin;
            measured.backSpin = backSpin;
            measured.totalSpin = Mathf.Sqrt(backSpin * backSpin + spin.sideSpin * spin.sideSpin);
            measured.spinAxis = Mathf.Atan2(spin.sideSpin, backSpin) * Mathf.Rad2Deg;
            return new RIPEShotResultType
            {
                speed = speed,
                spin = measured,
                carry = position.z * MetresToYards,
                offline = position.x * MetresToYards,
                roll = rollSpeed * rollSpeed / (2f * RollFriction * Gravity) * MetresToYards,
                maxHeight = maxHeight * MetresToYards,
                flightTime = time,
                descentAngle = descent,
                trajectory = points.ToArray()
            };
        }
    }
}
