using UnityEngine;


public class PumpShot : Gun {
    

    public override bool Fire(bool skipRay)
    {
        return Pump_Shot(skipRay);
    }

    bool Pump_Shot(bool skipRay = false)
    {
        if (nextFireTime < Time.time && !_isReloading && roundsLeft > 0)
        {

            PlayFireSound();

            FireMultipleShots((int)gunData.pelletCount, skipRay);
            showMuzzleFlash();

            nextFireTime = Time.time + (float)gunData.fireRate;
            return true;
        }

        if (roundsLeft <= 0 && ammoReserve > 0 && !_isReloading)
        {
            inventory.ReloadWeapon();
        }
        return false;
    }

    
}
